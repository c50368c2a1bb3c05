/*
 * Builds an HTML grid of vehicle renewals for client script to insert into the page.
 * ShowVehicleRenewalRecord expects a data set of three tables: vehicles, renewal heads and renewal
 * details. Each head becomes a two-column group for date and amount, and each vehicle becomes a
 * row. Each cell pair is filled from the detail row that matches that vehicle and head. A missing
 * table, or an empty vehicle or head table, yields a short message span instead of the grid.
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


public partial class Transport_rptvehiclerenewalrecord : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_rptvehiclerenewalrecord));
    }
    [Ajax.AjaxMethod]
    public string ShowVehicleRenewalRecord()
    {
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataSet ds = objStores.GetVehicleRenewalRecord();

        // A null data set, or one with fewer than three tables, is reported as an error getting
        // data.
        if (ds != null && ds.Tables.Count >= 3)
        {
            DataTable dtVehicles = ds.Tables[0];
            DataTable dtRenwalHeads = ds.Tables[1];
            DataTable dtRenewalDets = ds.Tables[2];
            if (dtVehicles.Rows.Count > 0)
            {
                if (dtRenwalHeads.Rows.Count > 0)
                {
                    sb.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
                    sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                    sb.Append("<tr><td>" + General.ReportHead("VEHICLES RENEWAL RECORD") + "</td></tr>");
                    sb.Append("<tr><td valign='top'>");
                    sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                    sb.Append("<tr class='reportHeading2WithBackground'>");
                    sb.Append("<td class='headcellBorder'>Sl.No</td>");
                    sb.Append("<td class='headcellBorder'>Vehicle.No</td>");
                    foreach (DataRow dr in dtRenwalHeads.Rows)
                    {
                        sb.Append("<td class='headcellBorder' colspan='2' align='center'>" + dr["headname"].ToString() + "</td>");
                    }
                    sb.Append("<td class='headcellBorder'>Remarks</td>");
                    sb.Append("</tr>");
                    // The second header row covers the serial and vehicle columns with one blank
                    // cell. It then repeats Date and Amount for each head, so the columns line up
                    // under the first row's colspan='2' headings.
                    sb.Append("<tr class='reportHeading2WithBackground'>");
                    sb.Append("<td class='headcellBorder' colspan='2'>&nbsp;</td>");
                    foreach (DataRow dr in dtRenwalHeads.Rows)
                    {
                        sb.Append("<td class='headcellBorder' align='center'>Date</td>");
                        sb.Append("<td class='headcellBorder' align='right'>Amount</td>");
                    }
                    sb.Append("<td class='headcellBorder'></td>");
                    sb.Append("</tr>");
                    // i is the serial number shown in the first column. It counts from 1 in the
                    // order the vehicle rows arrive.
                    int i = 1;
                    foreach (DataRow dr in dtVehicles.Rows)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td class='cellBorder'>" + i + "</td>");
                        sb.Append("<td class='cellBorder'>" + dr["vehicleno"].ToString() + "</td>");
                        foreach (DataRow drH in dtRenwalHeads.Rows)
                        {
                            // DataTable.Select filters the details by vehicle and head. For
                            // example, vehicle 12 and head 3 give the filter "vehicleid=12 and
                            // headid=3". If several rows match, only the first is shown.
                            DataRow[] drRenewals = dtRenewalDets.Select("vehicleid=" + dr["vehicleid"].ToString() + " and headid=" + drH["headid"].ToString());
                            if (drRenewals.Length > 0)
                            {
                                string renewaldate = drRenewals[0]["renewaldate"].ToString();
                                // A renewal date earlier than the current time from
                                // General.ConvertUTCTimeToIndianTime is shown in red. The stored
                                // string goes through General.DateConversion before
                                // DateTime.Parse, which throws if the result does not parse.
                                if (DateTime.Parse(General.DateConversion(renewaldate)) < General.ConvertUTCTimeToIndianTime())
                                {
                                    sb.Append("<td class='cellBorder' align='center' style='color:red'>" + drRenewals[0]["renewaldate"].ToString() + "</td>");
                                }
                                else
                                {
                                    sb.Append("<td class='cellBorder' align='center'>" + drRenewals[0]["renewaldate"].ToString() + "</td>");
                                }
                                // For a numeric paidamount, the {0:0.00} format gives two
                                // decimals, so 1500 shows as 1500.00.
                                sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", drRenewals[0]["paidamount"]) + "</td>");
                            }
                            else
                            {
                                // With no matching detail row, both cells of the pair show '-',
                                // which keeps every row the same width.
                                sb.Append("<td class='cellBorder' align='center'>-</td>");
                                sb.Append("<td class='cellBorder' align='center'>-</td>");
                            }
                        }
                        sb.Append("<td class='cellBorder'>&nbsp;</td>");
                        sb.Append("</tr>");
                        i++;
                    }
                    sb.Append("</table>");
                    sb.Append("</td></tr>");
                    sb.Append("</table>");
                    sb.Append("</div>");

                    // The utility buttons receive script that empties the #divreport element and
                    // calls ResizeIFrame, which clears the report from the host page.
                    sb.Append("</br>" + General.AppendUtilityButtons(true, "$('#divreport').empty();ResizeIFrame();"));
                }
                else
                {
                    sb.Append("<span class='style24'>No renewal heads data</span>");
                }
            }
            else
            {
                sb.Append("<span class='style24'>No vehicles data</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Error when getting data</span>");
        }
        return sb.ToString();
    }
}
