/*
 * Serves a page that assigns students to a transport route halt, with the browser fetching HTML
 * fragments through methods registered with the Ajax library. Page_Load fills the route list on
 * first load and wires client handlers. ShowStudents returns a checkbox table of students for a
 * course, branch and semester, and FillHalts returns a halt select for a route. SaveStudentdsHalt
 * packs roll numbers and amounts into a table and hands it to the data layer in one call. Failures
 * in FillHalts and SaveStudentdsHalt come back as text, not exceptions.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using Ajax;
using System.Web.SessionState;
using NsCAPDAL;

public class Transport_StudentsHalt : System.Web.UI.Page, IRequiresSessionState
{
    protected DropDownList ddlRoutes;
    protected ASP.wuccoursebranch_ascx WUCCourseBranch1;

    /// <summary>
    /// One data-access object per page instance, used by Page_Load and by each Ajax method on this
    /// class.
    /// </summary>
    CAPStoresDAL objDAL = new CAPStoresDAL();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the client proxy for the
        // AjaxMethod members is emitted each time.
        Utility.RegisterTypeForAjax(typeof(Transport_StudentsHalt));
        if (!IsPostBack)
        {
            ddlRoutes.Attributes.Add("onchange", "_fillHalts(this)");
            DataTable routesTable = objDAL.GetRoutesList();
            // Value "0" marks the placeholder, so a route id of 0 means no route was chosen.
            ListItem lstItem = new ListItem("-Select Route-", "0");
            ddlRoutes.Items.Add(lstItem);
            foreach (DataRow dr in routesTable.Rows)
            {
                lstItem = new ListItem(dr["RouteNo"].ToString(), dr["RouteId"].ToString());
                // The vehicle number travels with each route option as its tooltip.
                lstItem.Attributes.Add("title",dr["VehicleNo"].ToString());
                ddlRoutes.Items.Add(lstItem);
            }

            // The cast expects the master page to hold a MasterBody control of HtmlGenericControl
            // type, and the onload hook is added only on first load.
            HtmlGenericControl hgcBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            hgcBody.Attributes.Add("onload", "_onBodyLoad()");
        }
    }

    [AjaxMethod]
    public string ShowStudents(int courseId, int branchId, int semesterId)
    {
        StringBuilder sb = new StringBuilder();

        DataTable dtStudents = new DataTable();
        // Arguments reach the data layer in course, semester, branch order, which differs from
        // this method's parameter order.
        dtStudents=objDAL.GetStudents(courseId,  semesterId,  branchId, 0);

        // With no rows, only the text "No students" is returned, so the Submit and Close buttons
        // are not rendered.
        if (dtStudents.Rows.Count > 0)
        {
            sb.Append("<table id='tblStudents' width='95%' cellpadding='2' cellspacing='0' class='popupTable'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'>");
            sb.Append("<th><input type='checkbox' id='hdrchk' checked='checked' onclick=\"OnClickHeaderCheckBox('tblStudents',0,this)\"></th><th>RollNo</th><th>Student Name</th>");
            sb.Append("</tr>");
            for (int i = 0; i < dtStudents.Rows.Count; i++)
            {
                // Every row starts checked, matching the checked header box.
                sb.Append("<tr align='left'><td><input type='checkbox' checked='checked' onclick=\"OnClickRowCheckBox('tblStudents',0)\"></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dtStudents.Rows[i]["RollNo"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dtStudents.Rows[i]["StudentName"].ToString()) + "</td></tr>");
            }
            sb.Append("</table>");
            sb.Append("<br/>");
            
            sb.Append("<div style='float:left'><input type='button' value='Submit' class='buttonStyle' onclick='_onSubmitClick()'></div>");
            sb.Append("<div style='float:left'><input type='button' value='Close' class='buttonStyle' onclick='_onCloseClick()'></div>");
        }
        else
        {
            sb.Append("No students");
        }

        return sb.ToString();
    }
    [AjaxMethod]
    public string FillHalts(int routeId)
    {
        string strResult;
        try
        {
            StringBuilder sb = new StringBuilder();
            DataTable dtHalts = new DataTable();
            dtHalts=objDAL.GetHaltsByRoute(routeId);

            // Option value 0 is the placeholder, and each halt's Amount goes into its option title
            // for the client _setAmount handler to read.
            sb.Append("<select id='ddlHalts' onchange='_setAmount(this)'><option value='0'>-Select Halt-</option>");
            foreach (DataRow dr in dtHalts.Rows)
            {
                sb.Append("<option value='" + dr["HaltId"].ToString()+ "' title='"+dr["Amount"].ToString()+"'>" +HttpUtility.HtmlEncode(dr["Halt"].ToString())+ "</option>");
            }
            sb.Append("</select>");

            strResult= sb.ToString();
        }
        catch(Exception ex){
            // Any failure, including one from the data layer, yields a red paragraph carrying the
            // exception message in place of the select.
            strResult= "<p style='color:Red;font-weight:bold'>"+ex.Message+"</p>";
        }
        return strResult;
    }


    [AjaxMethod]
    public string SaveStudentdsHalt(int routeId, int haltId, string date, string[] arrRollNo, string[] arrAmount)
    {
        string result=string.Empty ;
        try
        {
            // One row per roll number, with arrAmount read at the same index, so it must be at
            // least as long as arrRollNo or the loop throws and the message is returned. Example:
            // rolls {A1, A2} with amounts {500, 750} give two rows sharing haltId, routeId and
            // date, payable 500 and 750, paid 0.
            DataTable dtStudents = new DataTable();
            dtStudents.Columns.Add("RollNumber",typeof(string));
            dtStudents.Columns.Add("HaltId",typeof(int));
            dtStudents.Columns.Add("Date",typeof(string));
            dtStudents.Columns.Add("AmountPayable",typeof(long));
            dtStudents.Columns.Add("AmountPaid", typeof(long));
            // RouteId is typed short, so a routeId outside -32768..32767 fails on assignment and
            // is reported through the catch.
            dtStudents.Columns.Add("RouteId", typeof(short));

            // Converted once before the loop, so every row gets the same date string.
            date = General.DateConversion(date);
            for (int i = 0; i < arrRollNo.Length; i++)
            {
                DataRow row = dtStudents.NewRow();
                row["HaltId"] = haltId;
                row["RollNumber"] = arrRollNo[i];
                row["Date"] = date;
                row["AmountPayable"] = double.Parse(arrAmount[i]);
                row["AmountPaid"] = 0;
                row["RouteId"] = routeId;
                dtStudents.Rows.Add(row);
            }
            // The data layer's string result is passed straight back to the caller.
            result=objDAL.AssignHaltToStudents(haltId,routeId,dtStudents);
        }
        catch(Exception ex)
        {
            // Parse and conversion errors end up here as a plain message.
            result=ex.Message;
        }
        return result;

    }
}
