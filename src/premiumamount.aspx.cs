/*
 * Handles the vehicle insurance premium receipt page. Page_Load fills the vehicle list on the
 * first request with a "-Select-" entry of value 0 and wires its change event to
 * OnDropDownChange(). The client then calls GetDetails, which returns an HTML entry form built
 * from the vehicle's first insurance row, plus a table of earlier receipts. The form shows the
 * policy period as text from getPremiumPeriodicity. SaveReceipt later parses that same text back
 * into from and to dates, so the two must keep the "from - to (period)" layout.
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
public partial class Transport_premiumamount : System.Web.UI.Page
{
    CAPStoresDAL objStores;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_premiumamount));
        if (!IsPostBack)
        {
            HtmlGenericControl master = (HtmlGenericControl)Master.FindControl("MasterBody");
            master.Attributes.Add("onload", "OnBodyLoad()");
            objStores = new CAPStoresDAL();
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataSource = objStores.GetVehiclesList();
            ddlVehicle.DataBind();
            ddlVehicle.Items.Insert(0, new ListItem("-Select-", "0"));
            ddlVehicle.Attributes.Add("onchange", "OnDropDownChange()");
        }
    }
    [Ajax.AjaxMethod()]
    public string GetDetails(int VehicleId)
    {

        StringBuilder build = new StringBuilder();
        // GetDetails assigns objStores before calling getPremiumPeriodicity, which relies on the
        // field being set.
        objStores = new CAPStoresDAL();
        DataTable dt = objStores.GetVehicleInsuranceDetails(VehicleId);
        if (dt.Rows.Count > 0)
        {
            // Only the first insurance row is used; its premium amount prefills the editable
            // txtAmount box.
            DataRow dr = dt.Rows[0];
            build.Append("<center><table width='80%' class='popupTable'>");
            build.Append("<tr><td colspan='3' class='gvHeaderStyle' align='left'>New Receipt</td></tr>");
            build.Append("<tr><td align='right' style='width:40%'>Policy Number</td><td style='width:1%'>:</td><td align='left'><span id='lblPolicyNo'>" + HttpUtility.HtmlEncode(dr["PolicyNo"].ToString()) + "</span></td></tr>");
            build.Append("<tr><td align='right'>Policy Name</td><td>:</td><td align='left' >" + HttpUtility.HtmlEncode(dr["PolicyName"].ToString()) + "</td></tr>");
            build.Append("<tr><td align='right'>Company</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["CompanyName"].ToString()) + "</td></tr>");
            build.Append("<tr><td align='right'>Receipt Number</td><td>:</td><td align='left'><input type='text' id='txtNo'/></td></tr>");
            build.Append("<tr><td align='right'>Receipt Date</td><td>:</td><td align='left'><input type='text' id='txtDate' class='datePicker' /></td></tr>");
            build.Append("<tr><td align='right'>Premium Amount</td><td>:</td><td align='left'><input type='text' id='txtAmount' style='text-align:right' value='" + dr["PremiumAmount"].ToString() + "'/></td></tr>");
            // The period text goes into the lblPeriod span and is empty when no periodicity row is
            // found.
            build.Append("<tr><td align='right'>Premium Period</td><td>:</td><td align='left'><span id='lblPeriod'> " + getPremiumPeriodicity(dr["PolicyNo"].ToString()) + "</span></td></tr>");
            build.Append("<tr><td align='right' colspan='2'><input type='button' value='Save' class='buttonStyle' onclick='OnSaveClick()'></td>");
            build.Append("<td align='left'><input type='button' value='Cancel' class='buttonStyle'></td></tr>");
            build.Append("</table></center>");
            // Previous receipts are listed only when the vehicle has insurance details; amounts
            // use "#.00", so 1200 shows as 1200.00.
            dt = objStores.GetInsuranceReceipts(VehicleId);
            if (dt.Rows.Count > 0)
            {
                build.Append("<br/><center><table width='80%' class='innerTable' cellpadding='0' cellspacing='0'>");
                build.Append("<tr><td colspan='3' align='left' class='subMainHead'>Previous Receipts</td></tr>");
                build.Append("<tr class='gvHeaderStyle'><td align='left'>Receipt Number</td><td align='left'>Receipt Date</td><td align='right'>Amount</td></tr>");
                foreach (DataRow drd in dt.Rows)
                {
                    build.Append("<tr><td align='left'>" + HttpUtility.HtmlEncode(drd["ReceiptNo"].ToString())
                        + "</td><td align='left'>" + drd["ReceiptDate"].ToString()
                        + "</td><td align='right'>" + double.Parse(drd["Amount"].ToString()).ToString("#.00")
                        + "</td></tr>");
                }
                build.Append("</table></center>");
            }
        }
        else
        {
            build.Append("<br/><center><span class='subMainHead'>No insurance details to this vehicle</span></center>");
        }
        return build.ToString();
    }
    /// <summary>
    /// Returns "FDate - TDate (Period)" from the first periodicity row. It returns an empty string
    /// when the table is null or has no rows, and it needs objStores assigned first.
    /// </summary>
    public string getPremiumPeriodicity(string PolicyNo)
    {
        DataTable dtt = new DataTable();
        dtt = objStores.GetVehiclePremiumPeriodicity(PolicyNo);
        StringBuilder perioddiv = new StringBuilder();
        if (dtt != null)
        {
            if (dtt.Rows.Count > 0)
            {
                perioddiv.Append(dtt.Rows[0]["FDate"].ToString() + " - " + dtt.Rows[0]["TDate"].ToString() + " (" + dtt.Rows[0]["Period"].ToString() + ")");
            }
        }
        return perioddiv.ToString();
    }
    /// <summary>
    /// Session access is declared read-write for this method, which reads UserId to record who
    /// saved the receipt.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string SaveReceipt(int VehicleId, string ReceiptNo, string ReceiptDate, int Amount, string PremPeriod, string PolicyNo)
    {
        objStores = new CAPStoresDAL();
        ReceiptDate = General.DateConversion(ReceiptDate);
        // For "A - B (P)", splitting on '-' gives "A" as FDate, and " B (P)" is cut at '(' and
        // trimmed to "B" for TDate. If the text has no '-', TDate is converted from an empty
        // string.
        string FDate = PremPeriod.Split('-')[0].Trim();
        FDate = General.DateConversion(FDate);
        string TDate = PremPeriod.Contains("-") ? PremPeriod.Split('-')[1].Trim() : string.Empty;
        TDate = General.DateConversion(TDate.Split('(')[0].Trim());
        // The policy number is trimmed before saving, and the DAL's result string is returned as
        // is.
        return objStores.InsertVehicleInsuranceReceipt(VehicleId, ReceiptNo, ReceiptDate, Amount, FDate, TDate, PolicyNo.Trim(), System.Convert.ToInt32(Session["UserId"].ToString()));

    }
}
