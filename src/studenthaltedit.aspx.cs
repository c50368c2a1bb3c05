/*
 * Moves students and employees from one route halt to another. Page_Load fills two route
 * dropdowns, L and R, and each one's change handler names its side. FillHaltsByRoute returns a
 * halt dropdown whose change handler is _fillStudents. ShowStudentsByRouteAndHalt returns the
 * students at a route and halt. UpdateStudentsHalt writes the chosen roll numbers to a new halt
 * and route.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Data;
using System.Text;

using Ajax;
public partial class Transport_studenthaltedit : System.Web.UI.Page
{
    #region Fields

    /// <summary>
    /// Replaced with a new instance in every method that uses the data layer.
    /// </summary>
    CAPStoresDAL objDAL = null;

    #endregion Fields

    #region Methods

    #region Protected Methods

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_studenthaltedit));
        if (!IsPostBack)
        {
            HtmlGenericControl divbody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (divbody != null)
                divbody.Attributes.Add("onload", "_onBodyLoad()");
            ListItem li = new ListItem("-Select Route-", "0");
            ddlLRoute.Items.Add(li);
            // The same ListItem object goes into both dropdowns, here and in the loop; each route
            // item's title holds its vehicle number.
            ddlRRoute.Items.Add(li);
            objDAL = new CAPStoresDAL();
            DataTable dtroutes = objDAL.GetRoutesList();
            foreach (DataRow dr in dtroutes.Rows)
            {
                li = new ListItem(dr["RouteNo"].ToString(), dr["RouteId"].ToString());
                li.Attributes.Add("title", dr["VehicleNo"].ToString());
                ddlLRoute.Items.Add(li);
                ddlRRoute.Items.Add(li);
            }
            ddlLRoute.Attributes.Add("onchange", "_fillHalts('L',this)");
            ddlRRoute.Attributes.Add("onchange", "_fillHalts('R',this)");
        }
    }

    [AjaxMethod]
    public string FillHaltsByRoute(int routeId, string rType)
    {
        StringBuilder sbHTML = new StringBuilder();

        // rType is JavaScript-string-encoded and then attribute-encoded because it sits in a JS
        // string literal inside a double-quoted HTML attribute.
        sbHTML.Append("<select id='ddlHalt" + HttpUtility.HtmlAttributeEncode(rType) + "' onchange=\"_fillStudents('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(rType)) + "',this)\"><option value='0'>-Select Halt-</option>");
        objDAL = new CAPStoresDAL();
        DataTable dthalts = objDAL.GetHaltsByRoute(routeId);
        foreach (DataRow dr in dthalts.Rows)
        {
            sbHTML.Append("<option value='" + HttpUtility.HtmlAttributeEncode(dr["HaltId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["Halt"].ToString()) + "</option>");
        }
        sbHTML.Append("</select>");
        return sbHTML.ToString();
    }

    [AjaxMethod]
    public DataSet ShowStudentsByRouteAndHalt(int routeId, int haltId, string rType)
    {
        objDAL = new CAPStoresDAL();
        DataSet dsStudents = objDAL.GetStudentsByRouteAndHalt(routeId, haltId);
        return dsStudents;
    }

    [AjaxMethod]
    public string UpdateStudentsHalt(string strRollNos, int haltId,int routeId)
    {
        StringBuilder sbRollNos = new StringBuilder();
        // Rebuilds the comma-separated roll numbers as quoted SQL literals. Each is trimmed of
        // spaces and single quotes, empty entries are dropped, and inner quotes are doubled. For
        // example, " A1,'B2',," gives 'A1','B2', with a trailing comma.
        foreach (string rollNo in (strRollNos ?? string.Empty).Split(','))
        {
            string value = rollNo.Trim().Trim('\'');
            if (value.Length > 0)
                sbRollNos.Append("'" + value.Replace("'", "''") + "',");
        }
        strRollNos = sbRollNos.ToString();

        string strQry;
        strQry = "Update tblStudentHalts Set HaltId=" + haltId + ",RouteId=" + routeId +
                " Where RollNumber In(" + strRollNos + "'0') ";
        // The same values are matched as employee codes, so one batch updates both student and
        // employee halts.
        strQry += " Update tblEmployeeHalts Set HaltId=" + haltId + ",RouteId=" + routeId +
                " Where EmployeeId In( select EmployeeId from tblEmployees where EmployeeCode IN (" + strRollNos + "'0'))";
        objDAL = new CAPStoresDAL();
        return objDAL.UpdateStudentsHalt(strQry);
    }
    #endregion Protected Methods

    #endregion Methods
}
