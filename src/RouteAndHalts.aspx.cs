/*
 * Serves a route-management page. The first load fills the vehicle drop-down, and the browser then
 * calls the Ajax methods to list, load, save and delete routes with their halts. GetAllRoutes
 * returns a ready-made HTML table whose hidden first cell carries each route id. getRouteByNo
 * returns a route's halts as delimited text. The write methods pass straight through to the shared
 * CAPStoresDAL instance and answer "SE" when the session has no UserId.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using NsCAPDAL;

public partial class RouteAndHalts : System.Web.UI.Page
{
    protected DropDownList ddlVehicle;
    CAPStoresDAL dal = new CAPStoresDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration lets client script call the [AjaxMethod] members; the body onload hook is
        // added on every request, postbacks included, so the route list is fetched again after
        // each one.
        Utility.RegisterTypeForAjax(typeof(RouteAndHalts));
        HtmlGenericControl mBody = (HtmlGenericControl)this.Master.FindControl("MasterBody");
        mBody.Attributes.Add("onload", "OnGetAllRoutes()");
        if (!IsPostBack)
        {
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataSource = dal.GetVehiclesList();
            ddlVehicle.DataBind();
            // The placeholder sits at index 0 with value "0", so "no vehicle chosen" reaches the
            // server as vehicle id 0.
            ddlVehicle.Items.Insert(0, new ListItem("-Vehicle-", "0"));
        }
    }

    [AjaxMethod]
    public string GetAllRoutes(bool AllowEdit, bool AllowDelete)
    {
        StringBuilder str = new StringBuilder();
        DataTable dt = new DataTable();
        dt = dal.GetRoutesList();
        if (dt.Rows.Count > 0)
        {
            str.Append("<table cellpadding='2' cellspacing='0' border='0' class='gvStyle' width='100%'> ");
            str.Append("<tr class='gvHeaderStyle'><td style='display:none'>id</td><td style='width:10%'>Route No</td><td style='width:15%'>Vehicle No</td><td style='width:20%'>Start Point</td>");
            str.Append("<td style='width:25%'>Driver</td><td style='width:15%'>Mobile.No</td><td style='width:7%'></td><td></td></tr>");
            // Each row gets the hidden id, five visible cells, then an Edit and a Delete cell,
            // matching the eight header cells.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                str.Append("<tr>");
                for (int j = 0; j < 6; j++) // the six columns under the header (GetRoutesList has more)
                {
                    if (j == 0)
                    {
                        // The id cell is hidden but kept in the row, so each rendered row still
                        // carries its route id.
                        str.Append("<td style='display:none'>" + dt.Rows[i][j].ToString() + "</td>");
                    }
                    else
                    {
                        str.Append("<td>" + HttpUtility.HtmlEncode(dt.Rows[i][j].ToString()) + "</td>");
                    }
                }
                // Both action cells are always emitted and the flags only switch display, so every
                // row keeps the same column count.
                str.Append("<td align='center'><span class='spanLink' onclick='EditRoute(this)' style='display:" + ((AllowEdit)?"block":"none") + "'>Edit</span></td>");
                str.Append("<td align='center'><span class='spanLink' onclick='DeleteRoute(this)' style='display:"+((AllowDelete)?"block":"none")+"'>Delete</span></td>");
                str.Append("</tr>");
            }
        }
        str.Append("</table>");

        return str.ToString();
    }

    [AjaxMethod]
    public string InstUpdtRoute(int routeId, string strRtNo, int vehId, string startPoint, string haltNames, string Amounts, string Times, string DriverName, string MobileNo, string haltIds)
    {
        // The check runs before any write, so a lost session changes nothing and the client
        // receives the "SE" marker.
        if (Session["UserId"] == null) return "SE";
        string result = "";
        // The driver name is normalised by General.ToProperCase before it is stored.
        DriverName = General.ToProperCase(DriverName);
        result = dal.InsertUpdateRoutesAndHalts(routeId, strRtNo, vehId, startPoint, haltNames, Amounts, Times, DriverName, MobileNo, haltIds);
        return result;
    }

    [AjaxMethod]
    public string getRouteByNo(int routeId)
    {
        StringBuilder str = new StringBuilder();
        DataTable dt = new DataTable();
        dt = dal.GetHaltsByRoute(routeId);
        StringBuilder stIds = new StringBuilder();
        StringBuilder stAmt = new StringBuilder();
        StringBuilder stTime = new StringBuilder();
        // Four lists are built in step, one entry per halt row, each followed by a comma.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            str.Append(dr["Halt"].ToString()+",");
            stAmt.Append(dr["Amount"].ToString()+",");
            stTime.Append(dr["BusTime"].ToString()+",");
            stIds.Append(dr["HaltId"].ToString() + ",");

        }
        
        // For halts A and B with amounts 10 and 20 and ids 1 and 2, the result is
        // "A,B,|10,20,|<time1>,<time2>,|1,2,". The trailing commas leave an empty last item when
        // split. With no halts the result is "|||".
        return str.ToString() + "|" + stAmt.ToString() + "|" + stTime.ToString() + "|" + stIds.ToString();
    }

    [AjaxMethod]
    public string delRoute(int routeId)
    {
        // Deletion is refused with "SE" before the DAL is reached when no UserId is in session.
        if (Session["UserId"] == null) return "SE";
        string result = "";
        result = dal.DeleteRoute(routeId);
        return result;
    }
}
