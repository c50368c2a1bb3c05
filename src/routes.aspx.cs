/*
 * Maintains bus routes. On first load the page fills the vehicle and driver dropdowns and sets the
 * master body's onload to _onBodyLoad. After that, Ajax methods do the work. ShowAllRoutes renders
 * the route grid, showing or hiding the new, edit and delete controls according to flags from the
 * caller. ShowHalts renders a halt picker with hour, minute and AM/PM selects on each row.
 * SaveRoute packs parallel halt arrays into a DataTable for InsertUpdateRoute. ShowHaltsByRoute
 * and DeleteRoute pass straight through to the data layer. Saving and deleting return "SE" when
 * Session holds no UserId.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using System.Text;

public class Transport_routes : System.Web.UI.Page
{

    /// <summary>
    /// Page_Load and each Ajax method assign a new instance before using this field, so no method
    /// depends on a value left by another request.
    /// </summary>
    private CAPStoresDAL objDAL;
    protected DropDownList ddlVehicle;
    protected DropDownList ddldriver;

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_routes));
        // Binding happens only on the first load; postbacks do not rebind the dropdowns.
        if (!IsPostBack)
        {
            HtmlGenericControl hgcMasterBody = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            // If the master page has no MasterBody control, the onload hook is skipped rather than
            // failing.
            if (hgcMasterBody != null)
            {
                hgcMasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            objDAL = new CAPStoresDAL();
                        
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataSource = objDAL.GetVehiclesList();
            ddlVehicle.DataBind();
            // The placeholder with value "0" is inserted after DataBind because DataBind replaces
            // the item list, so the placeholder stays first.
            ddlVehicle.Items.Insert(0, new ListItem("-Select Vehicle-", "0"));

            ddldriver.DataTextField = "drivername";
            ddldriver.DataValueField = "driverid";
            ddldriver.DataSource = objDAL.GetDriversList();
            ddldriver.DataBind();
            ddldriver.Items.Insert(0, new ListItem("-Select Driver-", "0"));
        }
    }
    /// <summary>
    /// The permission flags come from the caller. The edit and delete icons are rendered on every
    /// row either way and are only hidden with display:none when the flag is false.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowAllRoutes(bool AllowNew,bool AllowEdit,bool AllowDelete)
    {
        StringBuilder sb = new StringBuilder();
        DataTable resultdata = new DataTable();
        objDAL = new CAPStoresDAL();
        resultdata = objDAL.GetRoutesList();
        if (AllowNew)
        {
            sb.Append("<table cellpadding='2' cellspacing='0' border='0'  width='95%'> ");
            sb.Append("<tr><td align='left'><input type='button' value='New Route' class='newbuttonStyle' onclick='_onNewClick()'/></td></tr>");
            sb.Append("</table>");
        }
        sb.Append("<table cellpadding='2' id='tblroutes' cellspacing='0' border='0' class='popupTable' width='95%'> ");
        sb.Append("<tr align='left' class='gvHeaderStyle'><td>Route No</td><td>Vehicle No</td><td>Start Point</td>");
        sb.Append("<td>Driver</td><td >Mobile.No</td><td></td><td></td></tr>");
       
        foreach (DataRow dr in resultdata.Rows)
        {
            sb.Append("<tr align='left'>");
            sb.Append("<td>" + HttpUtility.HtmlEncode(dr["RouteNo"].ToString()) + "</td>");
            sb.Append("<td>" + HttpUtility.HtmlEncode(dr["VehicleNo"].ToString()) + "</td>");
            // The start-point id and driver id are stored in the cells' name attributes next to
            // the display text; _onEditClick receives the RouteId and the clicked element.
            sb.Append("<td name='" + dr["startpointid"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["StartPoint"].ToString()) + "</td>");
            sb.Append("<td name='" + dr["driverid"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["DriverName"].ToString()) + "</td>");
            sb.Append("<td>" + HttpUtility.HtmlEncode(dr["MobileNo"].ToString()) + "</td>");
            sb.Append("<td align='center'><div class='editimage' onclick='_onEditClick(" + dr["RouteId"].ToString() + ",this)' style='display:"+(AllowEdit?"block":"none")+"'></div></td>");
            sb.Append("<td align='center'><div class='deleteimage' onclick='_onDeleteClick(" + dr["RouteId"].ToString() + ")' style='display:"+(AllowDelete?"block":"none")+"'></div></td>");
            sb.Append("</tr>");
        }
        sb.Append("</table>");

        return sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string ShowHalts()
    {
        objDAL = new CAPStoresDAL();
        StringBuilder sb = new StringBuilder();
        StringBuilder sbHours = new StringBuilder();
        // The three selects are built once and the same markup is copied into every halt row, so
        // the rows have identical unnamed controls that can only be told apart by their position.
        sbHours.Append("<select>" +
                       "<option valie='-1'>-Hour-</option>");
        // Hours run from 1 to 12 and minutes from 0 to 59, each padded to two digits; for example,
        // 7 becomes "07".
        for (int ii = 1; ii < 13; ii++)
        {
            string _val = ii.ToString().PadLeft(2, '0');
            sbHours.Append("<option value='" + _val + "'>" + _val + "</option>");
        }        
        sbHours.Append("</select>");

        StringBuilder sbMins = new StringBuilder();
        sbMins.Append("<select>" +
                       "<option value='-'>-Min-</option>");
        for (int ii = 0; ii < 60; ii++)
        {
            string _val = ii.ToString().PadLeft(2, '0');
            sbMins.Append("<option value='" + _val + "'>" + _val + "</option>");
        }
        sbMins.Append("</select>");

        StringBuilder sbT = new StringBuilder();
        sbT.Append("<select>");
        sbT.Append("<option value='AM'>AM</option><option val='PM'>PM</option>");
        sbT.Append("</select>");

        DataTable resultdata = objDAL.GetHaltNames();
        sb.Append("<table width='100%' class='popupTable' cellspacing='0' cellpadding='2' id='tblHalts'>");
        sb.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td><td colspan='2'>Halt</td><td align='right'>Amount</td><td colspan='3' align='center'>Time</td></tr>");
        int refno = 1;
        foreach (DataRow dr in resultdata.Rows)
        {            
            sb.Append("<tr align='left'>");
            // refno is the 1-based serial number shown in the Sl.No column.
            sb.Append("<td>" + refno + "</td>");
            // The HaltId is carried in the checkbox's name attribute.
            sb.Append("<td><input type='checkbox' name='" + dr["HaltId"].ToString() + "'></td>");
            sb.Append("<td>" + HttpUtility.HtmlEncode(dr["HaltName"].ToString()) + "</td>");
            // The amount is formatted with two decimals; for example, 25 becomes "25.00".
            sb.Append("<td align='right'>" + string.Format("{0:0.00}",dr["Amount"])+ "</td>");
            sb.Append("<td>" + sbHours.ToString() + "</td>");
            sb.Append("<td>" + sbMins.ToString() + "</td>");
            sb.Append("<td>" + sbT.ToString() + "</td>");
            sb.Append("</tr>");
            refno++;
            
        }
        sb.Append("</table>");
        
        return sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string SaveRoute(int routeId, string routeNo, int vehicleId, int startPoint, int[] arrHaltId, string[] arrHaltAmount, string[] arrTime,int driverid)
    {
        if (Session["UserId"] == null) return "SE";
        string resultdata = string.Empty;

        DataTable dt = new DataTable();
        dt.Columns.Add("RouteID",typeof(Int16));
        dt.Columns.Add("HaltID",typeof(Int16));
        dt.Columns.Add("Halt",typeof(string));
        dt.Columns.Add("Amount",typeof(double));
        dt.Columns.Add("BusTime",typeof(string));

        // arrHaltId, arrHaltAmount and arrTime are parallel arrays, where index ii in each
        // describes the same halt; the loop count comes from arrHaltId.
        for (int ii = 0; ii < arrHaltId.Length; ii++)
        {
            DataRow dr = dt.NewRow();
            dr["RouteID"] = routeId;
            dr["HaltID"] = arrHaltId[ii];
            // The DataRow converts each amount string to double by the column type, and text that
            // does not convert throws.
            dr["Amount"] = arrHaltAmount[ii];
            dr["BusTime"] = arrTime[ii];

            dt.Rows.Add(dr);
        }

        objDAL = new CAPStoresDAL();
        // routeId is passed both as an argument and in every halt row, and the data layer's result
        // string goes back to the client unchanged.
        resultdata = objDAL.InsertUpdateRoute(routeId,routeNo, vehicleId, startPoint,driverid,dt);

        return resultdata;
    }
    /// <summary>
    /// Returns the DataTable itself, leaving its serialization to the Ajax library.
    /// </summary>
    [Ajax.AjaxMethod]
    public DataTable ShowHaltsByRoute(int routeId)
    {
        objDAL = new CAPStoresDAL();
        return objDAL.GetHaltsByRoute(routeId);
    }
    [Ajax.AjaxMethod]
    public string DeleteRoute(int routeId)
    {
        if (Session["UserId"] == null) return "SE";
        objDAL = new CAPStoresDAL();
        string resultdata = objDAL.DeleteRoute(routeId);
        return resultdata;
    }
}
