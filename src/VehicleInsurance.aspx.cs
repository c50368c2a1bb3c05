/*
 * Lets a user pick a vehicle and save or load its insurance policy through two Ajax methods.
 * Page_Load fills the vehicle list on first load, hooks the master body's onload and the list's
 * onchange to client functions, and registers the class so its AjaxMethod members can be called
 * from script. saveVehInsurence converts the string arguments and passes everything to the store
 * data layer, while getInsurenceDets returns that layer's table for one vehicle.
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

public partial class Transport_VehicleInsurance : System.Web.UI.Page
{
    NsCAPDAL.CAPStoresDAL storeDal = new CAPStoresDAL();
    protected DropDownList ddlVehicle;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataSource = storeDal.GetVehiclesList();
            ddlVehicle.DataBind();
            // The placeholder with value 0 is inserted after DataBind because binding replaces the
            // list's items, which would drop a placeholder added earlier.
            ddlVehicle.Items.Insert(0, new ListItem("select", "0"));

            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            MasterBody.Attributes.Add("onload", "InslzControls()");
            Utility.RegisterTypeForAjax(typeof(Transport_VehicleInsurance));
            ddlVehicle.Attributes.Add("onchange", "VehChange()");
        }
    }
    [AjaxMethod]
    public string saveVehInsurence(int vehId, string policyNo, string policyName, string CompanyName,
        int Premium, int matureAmt, string matureTerm, string Conditions, string Benifits,
        string PolicyFromDate, string PolicyToDate, string insrCode, string insrName,
        string totalPremium, string totalVehValue, string certNo)
    {
        // char.Parse throws unless matureTerm is exactly one character, and decimal.Parse throws
        // on empty or non-numeric totals, so bad input fails before the data layer is called.
        return storeDal.InsertUpdateVehicleInsuranceDetails(vehId, policyNo, policyName, CompanyName,
            Premium, matureAmt, char.Parse(matureTerm), Conditions, Benifits,
            General.DateConversion(PolicyFromDate), General.DateConversion(PolicyToDate), insrCode,
            insrName, decimal.Parse(totalPremium), decimal.Parse(totalVehValue), certNo);
    }
    [AjaxMethod]
    public DataTable getInsurenceDets(int VehId)
    {
        DataTable dt = new DataTable();
        dt = storeDal.GetVehicleInsuranceDetails(VehId);
        return dt;
    }
}
