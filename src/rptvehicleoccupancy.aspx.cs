/*
 * Returns vehicle occupancy data to an Ajax caller as indented JSON, serialized directly from what
 * GetVehicleOccupancy returns, with no filtering or shaping on the server.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;


using Ajax;
public partial class Transport_rptvehicleoccupancy : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_rptvehicleoccupancy));
    }

    [AjaxMethod]
    public string GetOccupancyList()
    {
        CAPStoresDAL objdal = new CAPStoresDAL();
        return Newtonsoft.Json.JsonConvert.SerializeObject(objdal.GetVehicleOccupancy(), Newtonsoft.Json.Formatting.Indented);       
    }
}
