/*
 * Records insurance receipts for vehicles and lists the receipts already saved. On first load,
 * Page_Load fills the vehicle drop-down and wires up the client script. That script then calls
 * getReceipts to show a vehicle's receipts as HTML, and saveReceipt to store a new one.
 */
using System;
using System.Data;
using Ajax;
using System.Text;

public class Transport_InsuranceReceipt : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.DropDownList ddlVehicle;
    NsCAPDAL.CAPStoresDAL storeDal = new NsCAPDAL.CAPStoresDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Each option's value is the vehicle id, and its shown text is the registration
            // number.
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataSource = storeDal.GetVehiclesList();
            ddlVehicle.DataBind();
            // The placeholder is inserted after DataBind because binding rebuilds the item list.
            // Its value "0" marks that no vehicle is chosen.
            ddlVehicle.Items.Insert(0, new System.Web.UI.WebControls.ListItem("select", "0"));

            // The master page's body element is found by ID and cast; its onload runs
            // InslzControls once the page renders.
            System.Web.UI.HtmlControls.HtmlGenericControl gcBody = (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");
            gcBody.Attributes.Add("onload", "InslzControls()");
            ddlVehicle.Attributes.Add("onchange", "OnVehChange()");
            // Ajax registration happens only on the first request, not on postbacks.
            Utility.RegisterTypeForAjax(typeof(Transport_InsuranceReceipt));
        }
    }

    [AjaxMethod()]
    public string getReceipts(int VehId)
    {
        DataTable dt = new DataTable();
        StringBuilder sb = new StringBuilder();
        dt = storeDal.GetInsuranceReceipts(VehId);
        // The table is built only when rows exist; an empty result shows the blue "No Receipts
        // Found" text instead.
        if (dt.Rows.Count > 0)
        {
            sb.Append("<table cellpadding='2' cellspacing='2'><tr class='gvHeaderStyle'><th>Receipt No</th><th>Receipt Date</th><th>Amount</th></tr>");
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr><td>" + System.Web.HttpUtility.HtmlEncode(dr["ReceiptNo"].ToString()) + "</td><td>" + System.Web.HttpUtility.HtmlEncode(dr["ReceiptDate"].ToString()) + "</td><td>" + System.Web.HttpUtility.HtmlEncode(dr["Amount"].ToString()) + "</td></tr>");
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<b style='color:blue'>No Receipts Found</b>");
        }

        return sb.ToString();
    }

    [AjaxMethod()]
    public string saveReceipt(int vehId, string receiptNo, string receiptDate, int Amount)
    {
        // Without a UserId in the session, the method returns "SE" and writes nothing. Otherwise
        // it returns the data layer's string result unchanged, with the date converted first.
        if (Session["UserId"] == null) return "SE";
        return storeDal.InsertVehicleInsuranceReceipt(vehId, receiptNo, General.DateConversion(receiptDate), Amount);
    }
}
