/*
 * Backs a page that moves transport-subscribed students to a different halt. Page_Load fills a
 * route dropdown and the course/branch/semester control. Client script then calls FillHalts to get
 * a route's halt picker with Update and Cancel buttons, and ShowStudents to get a checkbox table
 * of students. UpdateStudentsHalt receives the chosen roll numbers and halt. Each Ajax method
 * creates its own CAPStoresDAL in objDAL before using it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using System.Text;

public partial class Transport_editstudentshalt : System.Web.UI.Page
{
    /// <summary>
    /// Not initialized at declaration. It stays null until Page_Load's first-load branch or an Ajax
    /// method assigns it.
    /// </summary>
    private NsCAPDAL.CAPStoresDAL objDAL;

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_editstudentshalt));
        if (!IsPostBack)
        {
            objDAL = new NsCAPDAL.CAPStoresDAL();
            DataTable dt = objDAL.GetRoutesList();
            // The placeholder row, with RouteId 0, is added to the DataTable itself before
            // binding, so it shows first in the dropdown.
            DataRow dr = dt.NewRow();
            dr["RouteId"] = 0;
            dr["RouteNo"] = "-Select Route-";
            dt.Rows.InsertAt(dr, 0);
            ddlRoute.DataTextField = "RouteNo";
            ddlRoute.DataValueField = "RouteId";
            ddlRoute.DataSource = dt;
            ddlRoute.DataBind();
            ddlRoute.Attributes.Add("onchange", "_fillHalts(this)");
            CourseBranchSemester1.FillCoursesNBranches();
            // When the master page's MasterBody element is found, it gets an onload that calls
            // _onBodyLoad. If it is missing, the step is skipped.
            HtmlGenericControl div = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (div != null)
            {
                div.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    /// <summary>
    /// Always returns the select, starting with a -Select Halt- option of value 0, plus the two
    /// buttons. Halts are queried only for a positive routeId, so the route placeholder 0 yields a
    /// picker with no halts.
    /// </summary>
    [AjaxMethod]
    public string FillHalts(int routeId)
    {
        StringBuilder strHtml = new StringBuilder();
        strHtml.Append("<div style='float:left'><select id='ddlHalt'><option value='0'>-Select Halt-</option>");
        if (routeId > 0)
        {
            objDAL = new NsCAPDAL.CAPStoresDAL();
            DataTable dt = objDAL.GetHaltsByRoute(routeId);
            foreach (DataRow dr in dt.Rows)
            {
                strHtml.Append("<option value='" + Encode(dr["HaltId"].ToString()) + "'>" + Encode(dr["Halt"].ToString()) + "</option>");
            }
        }
        strHtml.Append("</select></div>");
        strHtml.Append("<div style='float:left'><input type='button' value='Update' class='buttonStyle' onclick='_onUpdateClick()'></div>");
        strHtml.Append("<div style='float:left'><input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'></div>");
        return strHtml.ToString();
    }
    /// <summary>
    /// A null table returns the database error text, and an empty one returns No students !. In
    /// those cases the caller gets plain text instead of a table.
    /// </summary>
    [AjaxMethod]
    public string ShowStudents(int courseId, int branchId, int semesterId, int section)
    {
        StringBuilder strHtml = new StringBuilder();
        objDAL = new NsCAPDAL.CAPStoresDAL();
        DataTable dt = objDAL.GetTransportSubscribeStudents(courseId, branchId, semesterId, section);
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                strHtml.Append("<table width='75%' class='popupTable' cellspacing='0' id='tblStudents'>");
                strHtml.Append("<tr class='gvHeaderStyle' align='left'><td style='width:5%'>Sl.No</td><td></td>");
                strHtml.Append("<td style='width:15%'>Roll.No</td><td style='width:35%'>Student Name</td>");
                strHtml.Append("<td style='width:10%' align='right'><span class='spanLink' onclick='_onAddClick()'>ADD</span></td>");
                strHtml.Append("<td align='center'><span style='font-size:16px;font-weight:bold;color:Blue;cursor:hand;' onclick='_onCloseClick()'>X</span></td>");
                int sno = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    strHtml.Append("<tr align='left'>");
                    strHtml.Append("<td>" + sno + "</td>");
                    strHtml.Append("<td><input type='checkbox'/></td>");
                    strHtml.Append("<td>" + Encode(dr["RollNo"].ToString()) + "</td>");
                    // Spanning three columns makes the name fill the Student Name, ADD and close
                    // columns, so each row matches the header's six cells.
                    strHtml.Append("<td colspan='3'>" + Encode(dr["StudentName"].ToString()) + "</td>");
                    strHtml.Append("</tr>");
                    sno++;
                }
                strHtml.Append("</table>");
            }
            else 
            {
                strHtml.Append("No students !");
            }

        }
        else 
        {
            strHtml.Append("Sorry, database error !");
        }
        return strHtml.ToString();
    }
    /// <summary>
    /// Turns a comma-separated roll number list into the IN list of a single update statement and
    /// returns the DAL's result.
    /// </summary>
    [AjaxMethod]
    public string UpdateStudentsHalt(string strRollNos, int haltId)
    {
        StringBuilder rollNoList = new StringBuilder();
        foreach (string rollNo in (strRollNos ?? string.Empty).Split(','))
        {
            // Each entry loses surrounding spaces and single quotes, blank entries are skipped,
            // and apostrophes inside it are doubled for the SQL string literal.
            string value = rollNo.Trim().Trim('\'');
            if (value.Length > 0)
            {
                rollNoList.Append("'" + value.Replace("'", "''") + "',");
            }
        }
        // The trailing '0' closes the list after the last comma and keeps it non-empty. For
        // example, " 101 ,'102'," gives In('101','102','0'), and null or empty input gives
        // In('0').
        string strQuery="Update tblStudentHalts Set HaltId=" + haltId + " Where RollNumber In(" + rollNoList.ToString() + "'0')";
        objDAL = new NsCAPDAL.CAPStoresDAL();
        return objDAL.UpdateStudentsHalt(strQuery);
    }
    private static string Encode(string value)
    {
        return HttpUtility.HtmlEncode(value).Replace("'", "&#39;");
    }
}
