/*
 * Serves a vehicle log report. The first page load fills the vehicle dropdown, and the client then
 * calls ShowVehicleLog by Ajax and receives the log as indented JSON.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;


using Ajax;
public partial class Transport_rptlogbook : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_rptlogbook));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            CAPStoresDAL objdal = new CAPStoresDAL();
            ddlvehicle.DataTextField = "registrationnumber";
            ddlvehicle.DataValueField = "vehicleid";
            ddlvehicle.DataSource = objdal.GetVehiclesList();
            ddlvehicle.DataBind();
            // An 'All' entry with value 0 heads the list; a vehicleid of 0 reaches GetVehicleLog
            // unchanged.
            ddlvehicle.Items.Insert(0, new ListItem("All", "0"));
        }
    }


    [AjaxMethod]
    public string ShowVehicleLog(int vehicleid,string fromdate,string todate,string reporttype)
    {
        CAPStoresDAL objdal = new CAPStoresDAL();
        fromdate = General.DateConversion(fromdate);
        todate = General.DateConversion(todate);
        // char.Parse throws unless reporttype is exactly one character.
        return Newtonsoft.Json.JsonConvert.SerializeObject(objdal.GetVehicleLog(vehicleid,fromdate,todate,char.Parse(reporttype)),Newtonsoft.Json.Formatting.Indented);
    }
}
