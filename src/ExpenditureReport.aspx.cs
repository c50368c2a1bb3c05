/*
 * Builds the vehicle expenditure report. Page_Load fills the vehicle and expenditure-head filters
 * on the first request, each with an "All" entry of value 0. The client then calls
 * ExpenditureReport, which turns a four-table DataSet from the DAL into one HTML string. The four
 * tables hold vehicles, expenditure heads, bills keyed by ExpenditureId and VehicleId, and log
 * book meter readings keyed by VehicleId. The method nests bills per head per vehicle and keeps
 * running totals at head, vehicle and report level. Where readings exist, it also adds cost per
 * kilometre and mileage.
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
using NsCAPDAL;
using System.Text;
using AmountInWords;
public partial class Transport_ExpenditureReport : System.Web.UI.Page
{
    CAPStoresDAL dalStores;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_ExpenditureReport));
        if (!IsPostBack)
        {

            dalStores = new CAPStoresDAL();
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataSource = dalStores.GetVehiclesList();
            try
            {
                ddlVehicle.DataBind();
                // The "All" item is inserted after DataBind, because binding rebuilds the item
                // list and would drop an earlier insert.
                ddlVehicle.Items.Insert(0, new ListItem("All", "0"));
                ddlExpenditure.DataTextField = "ExpenditureName";
                ddlExpenditure.DataValueField = "ExpenditureId";
                ddlExpenditure.DataSource = dalStores.GetExpenditureHeads(8);
                ddlExpenditure.DataBind();
                ddlExpenditure.Items.Insert(0, new ListItem("All", "0"));
            }
            catch (Exception ex)
            {
                // Binding errors are shown on the page in lblError instead of failing the request.
                lblError.Text = "Error:" + ex.Message;
            }
        }
    }
    [Ajax.AjaxMethod()]
    public string ExpenditureReport(int vehcleId, int expId, string fromDt, string toDt)
    {
        StringBuilder build = new StringBuilder();
        // A fresh DAL is created here rather than reusing the field, which Page_Load assigns only
        // inside its first-request branch.
        dalStores = new CAPStoresDAL();
        DataSet ds = new DataSet();
        // Both dates are passed through General.DateConversion before the query.
        ds = dalStores.ExpenditureReport(vehcleId, expId, General.DateConversion(fromDt), General.DateConversion(toDt));
        DataTable dt = new DataTable();
        dt = ds.Tables[0];
        if (dt.Rows.Count > 0)
        {
            build.Append("<center><div id='tblReport' style='background-color:White'>");
            build.Append("<table cellpadding='2' cellspacing='0' style='width:95%' class='reportTable' >");
            build.Append("<tr><td align='center'>" + General.ReportHead("VEHICLE EXPENDITURE") + "</td></tr>");
            build.Append("<tr><td valign='top' align='center'>");
            build.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            build.Append("<tr class='reportHeading2' align='center'>");
            // totexp accumulates every bill amount over all vehicles and feeds the grand total and
            // the amount in words.
            double totexp = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // txp and qty are per vehicle: txp sums the vehicle's bills across all heads and
                // qty sums its non-zero quantities, which later drive cost per km and mileage.
                double txp = 0;
                double qty = 0;
                DataRow[] drr = null;
                string vehcle = HttpUtility.HtmlEncode(dr["RegistrationNumber"].ToString());
                build.Append("<td colspan='4' align='right'>Vehicle Number :</td><td align='left' colspan='3'>" + vehcle + "</td>");
                foreach (DataRow drt in ds.Tables[1].Rows)
                {

                    string expname = HttpUtility.HtmlEncode(drt["ExpenditureName"].ToString());
                    double exp = 0;
                    // Picks this vehicle's bills for this head from the third table; a head with
                    // no matching bills adds nothing to the output and contributes 0 to the
                    // totals.
                    drr = ds.Tables[2].Select("ExpenditureId=" + drt["ExpenditureID"].ToString() + " and VehicleId=" + dr["VehicleId"].ToString());
                    if (drr.Length > 0)
                    {
                        build.Append("<tr><td class='reportHeading2' colspan='4' align='right'>Expenditure Type :</td><td align='left' colspan='3'>" + expname + "</td></tr>");
                        build.Append("<tr class='reportHeading2WithBackground' align='left'>");
                        build.Append("<td class='headcellBorder' align='center'>Sl.No</td>");
                        build.Append("<td class='headcellBorder' align='left'>Bill Date</td>");
                        build.Append("<td class='headcellBorder' align='left'>Bill Number</td>");
                        build.Append("<td align='right' class='headcellBorder'>Bill Amount</td>");
                        build.Append("<td class='headcellBorder' align='right'>Qty.</td>");
                        build.Append("<td class='headcellBorder' align='left'>Bill By</td>");
                        build.Append("<td class='headcellBorder' align='left'>Remarks</td></tr>");
                        for (int i = 0; i < drr.Length; i++)
                        {
                            DataRow drred = drr[i];
                            exp += double.Parse(drr[i]["BillAmount"].ToString());
                            // A quantity of "0" is treated as blank: it adds nothing to qty and
                            // shows as &nbsp;. Otherwise the number is added to qty and the unit
                            // is appended, so Qty "5" with Units "L" shows as 5L.
                            string Qty = drred["Qty"].ToString() != "0" ? drred["Qty"].ToString() : "";
                            if (Qty != "")
                            {
                                qty += System.Convert.ToDouble(Qty);
                                Qty += drred["Units"].ToString() != "" ? HttpUtility.HtmlEncode(drred["Units"].ToString()) : "";
                            }
                            Qty = Qty == "" ? "&nbsp;" : Qty;
                            build.Append("<tr align='left'>");
                            build.Append("<td class='cellBorder' align='center'>" + Convert.ToString(i + 1) + "</td>");
                            build.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drred["BDate"].ToString()) + "</td>");
                            build.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drred["BillNumber"].ToString()) + "</td>");
                            // Amounts use the {0:n} format, giving culture-specific grouping and
                            // two decimals, as do the head and vehicle subtotals.
                            build.Append("<td align='right' class='cellBorder'>" + string.Format("{0:n}", double.Parse(drr[i]["BillAmount"].ToString())) + "</td>");
                            build.Append("<td align='right' class='cellBorder'>" + Qty + "</td>");
                            build.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drred["BilledBy"].ToString()) + "</td>");
                            build.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drred["Remarks"].ToString()) + "</td>");
                            build.Append("</tr>");
                        }
                        build.Append("<tr>");
                        build.Append("<td colspan='3' align='right' class='cellBorder'><b>" + vehcle + " " + expname + " Expenditure:</b></td>");
                        build.Append("<td align='right' class='cellBorder'><b>" + string.Format("{0:n}", exp) + "</b></td>");
                        build.Append("<td colspan='3' class='cellBorder'>&nbsp;</td>");
                        build.Append("</tr>");
                    }
                    txp += exp;
                    totexp += exp;
                }
                build.Append("<tr>");
                build.Append("<td colspan='3' align='right' class='cellBorder'><b>" + vehcle + " Total Expenditure :</b></td>");
                build.Append("<td align='right' class='cellBorder'><b>" + string.Format("{0:n}", txp) + "</b></td>");
                // The vehicle's quantity total is written as a raw double, without formatting.
                build.Append("<td align='right' class='cellBorder'><b>" + qty + "</b></td>");
                build.Append("<td colspan='3' class='cellBorder'>&nbsp;</td>");
                build.Append("</tr>");
                // Log book rows for the vehicle come from the fourth table; their MeterReading
                // values are summed into dot.
                drr = ds.Tables[3].Select("VehicleId=" + dr["VehicleId"].ToString());
                if (drr.Length > 0)
                {
                    double dot = 0;
                    build.Append("<tr class='reportHeading2' align='left'><td colspan='6'>LOG BOOK</td></tr>");
                    foreach (DataRow drt in drr)
                    {
                        build.Append("<tr class='reportData1'><td colspan='3' align='right'>" + drt["DOT"].ToString() + "</td><td align='right'>" + drt["MeterReading"].ToString() + "</td><td colspan='2'>&nbsp;</td></tr>");
                        dot += System.Convert.ToDouble(drt["MeterReading"]);
                    }
                    // Both ratios need a positive reading total; for example, txp 1500 and dot 300
                    // give 5.00 per km.
                    if (dot > 0)
                    {
                        build.Append("<tr class='reportHeading2'><td  colspan='3' align='right'>Expenditure / Km :" + "<br>(Total Amount / Reading) " + txp.ToString() + "/" + dot + "</td>");
                        build.Append("<td align='right'  class='reportData1'>" + string.Format("{0:n}", Math.Round(txp / dot, 2)) + "</td><td colspan='2'>&nbsp;</td></tr>");
                        // Mileage is distance over quantity, so dot 300 with qty 20 gives 15.00.
                        // The "#.00" format drops the leading zero for values below 1, so 0.5
                        // shows as .50.
                        if (qty > 0 && dot > 0)
                        {
                            double mileage = dot / qty;
                            build.Append("<tr class='reportHeading2' ><td  colspan='3' align='right'>Mileage (km/lit) :");
                            build.Append("<td align='right'  class='reportData1' align='right'>" + mileage.ToString("#.00") + "</td><td colspan='2'>&nbsp;</td></tr>");
                        }
                    }
                }
            }
            // The grand total row and its amount in words appear only when totexp is above zero;
            // totexp is converted to decimal for AmountInWords.
            if (totexp > 0)
            {
                build.Append("<tr>");
                build.Append("<td colspan='3' class='cellBorder'><b>Total Expenditure</b></td>");
                build.Append("<td colspan='4' align='left' class='cellBorder'><b>" + String.Format("{0:#,0.00}", totexp) + "</b></td>");
                build.Append("</tr>");
                AmountInWords.AmountInWords _amt = new AmountInWords.AmountInWords();
                build.Append("<tr>");
                build.Append("<td colspan='3'>&nbsp;</td>");
                build.Append("<td align='left' colspan='4' class='cellBorder'><b>" + _amt.ConvertIntoWords(Convert.ToDecimal(totexp)) + "</b></td>");
                build.Append("</tr>");
            }
            build.Append("</table>");
            build.Append("</td></tr>");
            build.Append("</table>");
            build.Append("</div></center>");
            // General.AppendUtilityButtons adds its buttons after the report div.
            build.Append("<br/>" + General.AppendUtilityButtons(true, ""));
        }
        else
        {
            // An empty first table yields only the "No Data Found" message, with no report frame.
            build.Append("<b style='color:blue'>No Data Found</b>");
        }
        return build.ToString();
    }
}
