/*
 * Serves an employee transport-subscription screen. Page_Load registers the page for Ajax and sets
 * the body onload to five client loaders, and each loader asks one of the Ajax methods below for
 * an HTML fragment. Changing the route in ddlRoutes calls getHalts and getHaltSubscriptions again,
 * and changing the halt calls getHaltSubscriptions again, so the element ids in this markup are
 * what the page script relies on. Every Ajax method creates a fresh data-access object. The save
 * and delete methods first require a UserId in Session and otherwise return "SE".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using NsCAPDAL;
using System.Web.UI.HtmlControls;

public class Transport_EmpSubscription : System.Web.UI.Page
{
    /// <summary>
    /// Created with the page, but getRoutes and getHalts assign a new instance on each call, so
    /// neither depends on what an earlier request left here.
    /// </summary>
    CAPStoresDAL storDal = new CAPStoresDAL();
    /// <summary>
    /// Receives the "type" query-string value only on the first load; on postbacks the hidden field
    /// keeps whatever value the browser posts back.
    /// </summary>
    protected HiddenField hdnType;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the page script can always
        // reach the [Ajax.AjaxMethod] members.
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_EmpSubscription));

        // There are no braces here, so only the query-string copy depends on !IsPostBack; the
        // onload wiring below runs on every request.
        if (!IsPostBack)
            if (Request.QueryString["type"] != null)
            {
                hdnType.Value = Request.QueryString["type"];                
            }
            
        // The master page must provide a control with id MasterBody; if FindControl returned null,
        // the Attributes call on the next line would throw.
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "getRoutes(); getHalts() ;getHaltSubscriptions(); getDepartments(); getDesignations()");
    }

    [Ajax.AjaxMethod]
    public string getRoutes()
    {
        StringBuilder sb = new StringBuilder();
        DataTable resultdata = new DataTable();
        storDal = new CAPStoresDAL();

        resultdata = storDal.GetRoutesList();
        // Each option's value is RouteId and its text is the HTML-encoded RouteNo; a change passes
        // the route id to getAmount and reloads the halts and subscriptions.
        sb.Append("<select id='ddlRoutes' style='width:75%' onchange='getAmount(this.value); getHalts(); getHaltSubscriptions();' >");
        // A null table and an empty table give the same result, a single "- No -" option with no
        // value attribute, so the browser uses that text as the option's value.
        if (resultdata != null && resultdata.Rows.Count > 0)
        {
            for (int i = 0; i < resultdata.Rows.Count; i++)
            {
                sb.Append("<option value='" + resultdata.Rows[i]["RouteId"].ToString() + "'>"
                    + HttpUtility.HtmlEncode(resultdata.Rows[i]["RouteNo"].ToString()) + "</option>");
            }
        }
        else
        {
            sb.Append("<option>- No -</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string getHalts(int routeId)
    {
        StringBuilder sb = new StringBuilder();
        DataTable resultdata = new DataTable();
        storDal = new CAPStoresDAL();

        resultdata = storDal.GetHaltsByRoute(routeId);
        // A change of halt calls getAmount with no argument and then reloads the subscription
        // grid.
        sb.Append("<select id='ddlHalts' style='width:75%' onchange='getAmount(); getHaltSubscriptions();' >");
        if (resultdata != null && resultdata.Rows.Count > 0)
        {
            for (int i = 0; i < resultdata.Rows.Count; i++)
            {
                // The option value is HaltId and the title attribute holds the row's Amount, so
                // each halt's fare is carried in the markup with it.
                sb.Append("<option value='" + resultdata.Rows[i]["HaltId"].ToString() + "' title='"
                + resultdata.Rows[i]["Amount"].ToString() + "'>" + HttpUtility.HtmlEncode(resultdata.Rows[i]["Halt"].ToString()) + "</option>");
            }
        }
        else
        {
            sb.Append("<option>- No -</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string getHaltSubscriptions(int RouteId, int HaltId)
    {
        // This local storDal hides the field of the same name, so this method leaves the field
        // unchanged.
        CAPStoresDAL storDal = new CAPStoresDAL();
        DataTable resultdata = storDal.GetEmployees_TransportSubscribed(RouteId, HaltId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<table><tr><td><input type='button' id='btnNew' value=' New ' class='buttonStyle' onclick='showEmpPopup()' /></td>");
        // Delete starts disabled and the remarks label and textarea start hidden; the page script
        // is what shows or enables them.
        sb.Append("<td><input type='button' id='btnDel' value=' Delete ' class='buttonStyle' onclick='deleteEmpSubscription()' disabled='disable'></td><td><label id='lblRemarks' style='display:none'>Remarks : </label><textarea type='text' id='txtRemarks'  title='Remarks' style='display:none;'  ></textarea></td></tr></table>");
        sb.Append("<table width='50%' class='tbl' id='tblSubscriptions'>");
        sb.Append("<tr>");
        // The header checkbox chkHead calls checkItems, and each row checkbox has class itemStyle
        // and calls showDelete.
        sb.Append("<th><input type='checkbox' id='chkHead' onclick='checkItems(this)'></th>");
        sb.Append("<th>Emp Code</th>");
        sb.Append("<th>Emp Name</th>");
        sb.Append("<th>Amount</th>");
        sb.Append("<th>Subscription Date</th>");
        sb.Append("</tr>");
        if (resultdata != null && resultdata.Rows.Count > 0)
        {

            foreach (DataRow dr in resultdata.Rows)
            {
                sb.Append("<tr>");
                // The checkbox value is the EmployeeId, which ties a ticked row back to an
                // employee.
                sb.Append("<td><input type='checkbox' class='itemStyle' onclick='showDelete()'  value=" + dr["EmployeeId"].ToString() + " /></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                // Amount and SubDate are written with their default ToString formatting.
                sb.Append("<td>" + dr["Amount"].ToString() + "</td>");
                sb.Append("<td>" + dr["SubDate"].ToString() + "</td>");
                sb.Append("</tr>");
            }
        }
        else
        {
            sb.Append("<tr>");
            // colspan 5 matches the five header cells, so the message spans the whole table.
            sb.Append("<td colspan='5'>Sorry. No subscriptions found.</td>");
            sb.Append("</tr>");
        }
        sb.Append("</table>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string getDepartments()
    {
        StringBuilder sb = new StringBuilder();
        DataTable resultdata = new DataTable();
        CAPAdminDAL objDAL = new CAPAdminDAL();

        resultdata = objDAL.GetDepartments(0);
        // The leading "-All-" option has value 0, and any change calls getEmployeesNotSubscribed.
        sb.Append("<select id='ddlDept' style='width:auto' onchange='getEmployeesNotSubscribed()'><option value='0' >-All-</option>");
        for (int i = 0; i < resultdata.Rows.Count; i++)
        {
            sb.Append("<option value='" + resultdata.Rows[i]["DepartmentId"].ToString() + "'>" + resultdata.Rows[i]["DepartmentCode"].ToString() + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string getDesignations()
    {
        StringBuilder sb = new StringBuilder();
        DataTable resultdata = new DataTable();
        CAPAdminDAL objDAL = new CAPAdminDAL();

        resultdata = objDAL.GetDesignations(0);
        // Same layout as ddlDept: "-All-" with value 0 comes first, and a change reloads the
        // unsubscribed-employee list.
        sb.Append("<select id='ddlDesig' style='width:auto' onchange='getEmployeesNotSubscribed()' ><option value='0' >-All-</option>");
        for (int i = 0; i < resultdata.Rows.Count; i++)
        {
            sb.Append("<option value='" + resultdata.Rows[i]["DesignationId"].ToString() + "'>" + resultdata.Rows[i]["Designation"].ToString() + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string getEmployeesNotSubScribedForTransport(int deptId, int desigId, string NewSubscriptionIds)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objDAL = new CAPEmpDAL();
        // NewSubscriptionIds is passed to the data layer unchanged.
        DataTable resultdata = objDAL.getEmployeesNotSubScribedForTransport(deptId, desigId, NewSubscriptionIds);

        // A null table gives "No data found !"; an empty table still renders the header row with
        // no data rows under it.
        if (resultdata != null)
        {
            sb.Append("<table width='100%' class='tbl' cellspacing='0' id='tblUnSub_Employees'>");
            sb.Append("<tr align='left'><th>&nbsp;</th><th>Emp.Code</th><th>Emp.Name</th>");
            string _hideDept = "";
            string _hideDesig = "";
            // A filter id above 0 hides that column in the header and in every row, because every
            // cell reuses the same style string. For example, deptId 3 with desigId 0 hides
            // Department and shows Designation.
            if (deptId > 0)
            {
                _hideDept = "style='display:none'";
            }
            sb.Append("<th " + _hideDept + ">Department</th>");
            
            if (desigId > 0)
            {
                _hideDesig = "style='display:none'";
            }
            sb.Append("<th " + _hideDesig + ">Designation</th>");
            sb.Append("</tr>");
            int refno = 1;
            foreach (DataRow dr in resultdata.Rows)
            {
                // Each checkbox value is the EmployeeId, the value a client would send back in
                // EmpIds when saving.
                sb.Append("<tr><td><input type='checkbox' value=" + dr["EmployeeId"].ToString() + " /></td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                sb.Append("<td " + _hideDept + ">" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                sb.Append("<td " + _hideDesig + ">" + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + "</td>");
                sb.Append("</tr>");
                refno++;
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<span class='style24'>No data found !</span>");
        }
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string saveEmployeeSubscriptions(int RouteId, int HaltId, string[] EmpIds, double Amount, string SubDate)
    {
        // With no UserId in Session, nothing is written and "SE" is returned.
        if (Session["UserId"] == null) return "SE";
        CAPEmpDAL objDAL = new CAPEmpDAL();

        // One row is added per employee, and every row shares the same route, halt, date and
        // amount; these column names and types are the shape passed to
        // InsertEmployeeSubscriptions.
        DataTable dtEmpIds = new DataTable();
        dtEmpIds.Columns.Add("EmployeeId", typeof(Int16));
        dtEmpIds.Columns.Add("HaltId", typeof(Int16));
        dtEmpIds.Columns.Add("Date", typeof(string));
        dtEmpIds.Columns.Add("RouteId", typeof(Int16));
        dtEmpIds.Columns.Add("Amount", typeof(double));

        // An empty SubDate becomes the result of General.ConvertUTCTimeToIndianTime formatted as
        // dd-MMM-yyyy; any other value goes through General.DateConversion. The date is stored as
        // a string.
        if (SubDate == "")
            SubDate = General.ConvertUTCTimeToIndianTime().ToString("dd-MMM-yyyy");
        else
            SubDate = General.DateConversion(SubDate);

        DataRow dr = null;
        // An empty EmpIds array produces an empty table, and that table is still passed to the
        // data layer.
        for (int ii = 0; ii < EmpIds.Length; ii++)
        {
            dr = dtEmpIds.NewRow();
            // The DataRow converts each string id to the Int16 column type on assignment, and an
            // id that does not convert throws here.
            dr["EmployeeId"] = EmpIds[ii];
            dr["HaltId"] = HaltId;
            dr["Date"] = SubDate;
            dr["RouteId"] = RouteId;
            dr["Amount"] = Amount;
            dtEmpIds.Rows.Add(dr);
        }
        return objDAL.InsertEmployeeSubscriptions(dtEmpIds);
    }

    [Ajax.AjaxMethod]
    public string deleteEmployeeSubscriptions(string EmpIds, string Route, string Halt, string Remarks)
    {
        if (Session["UserId"] == null) return "SE";
        CAPEmpDAL objDAL = new CAPEmpDAL();

        // The ids, route, halt and remarks are forwarded as the raw strings received, and the data
        // layer's result is returned as is.
        return objDAL.UnsubscribeEmployees(EmpIds, Route, Halt, Remarks);
    }

}
