/*
 * Moves halts from one route to another. Page_Load fills a "from" and a "to" route list with the
 * same items and wires each list's change to client code, passing 'F' or 'T'. FillHalts returns an
 * HTML list of a route's halts whose id carries that letter. HaltRouteUpdate builds an update
 * statement that assigns the chosen halt ids to a route and passes it to the data layer.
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
using NsCAPDAL;
using Ajax;

public partial class Transport_haltupdation : System.Web.UI.Page
{
    CAPStoresDAL objStores;
    protected DropDownList ddlFromRoute;
    protected DropDownList ddlToRoute;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_haltupdation));
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null) { MasterBody.Attributes.Add("onload", "_onBodyLoad()"); }
            objStores = new CAPStoresDAL();
            DataTable dt = objStores.GetRoutesList();
            this.ddlFromRoute.Items.Add(new ListItem("-Select-", "0"));
            this.ddlToRoute.Items.Add(new ListItem("-Select-", "0"));
            foreach (DataRow dr in dt.Rows)
            {
                ListItem li = new ListItem(dr["VehicleNo"].ToString(), dr["RouteId"].ToString());
                li.Attributes.Add("title", dr["RouteNo"].ToString());
                this.ddlFromRoute.Items.Add(li);
                // The same ListItem instance is added to both lists, so changing an item's
                // attributes or selection on the server affects both lists at once.
                this.ddlToRoute.Items.Add(li);
            }
            ddlFromRoute.Attributes.Add("onchange", "_fillHalts(this,'F')");
            ddlToRoute.Attributes.Add("onchange", "_fillHalts(this,'T')");
        }
    }
    [AjaxMethod]
    public string FillHalts(int routeId, string haltType)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<select size='15' id='ddlHalt_" + haltType + "' style='width:95%'>");
        // A routeId of 0 or less, which the '-Select-' placeholder sends, returns an empty select
        // element.
        if (routeId > 0)
        {
            objStores = new CAPStoresDAL();
            DataTable dt = objStores.GetHaltsByRoute(routeId);
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + dr["HaltId"].ToString() + "' title='" + routeId + "'>" + HttpUtility.HtmlEncode(dr["Halt"].ToString()) + "</option>");
            }
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    [AjaxMethod]
    public string HaltRouteUpdate(int routeId, int[] arrHaltId)
    {
        objStores = new CAPStoresDAL();
        StringBuilder sb = new StringBuilder();
        sb.Append("Update tblRouteHalts Set RouteId=" + routeId + " Where HaltId In(");
        for (int i = 0; i < arrHaltId.Length; i++)
        {
            sb.Append(arrHaltId[i] + ",");
        }
        // The trailing 0 closes the comma list, so ids 3 and 7 give In(3,7,0) and an empty array
        // gives In(0).
        sb.Append("0)");
        return objStores.UpdateHaltRoute(sb.ToString());
    }
}
