public partial class Transport_InsuranceRenewalReport : System.Web.UI.Page {
    /// <summary>
    /// Receives the finished report as one HTML string through InnerHtml, set only on the first,
    /// non-postback load.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl divReport;
    /// <summary>
    /// Holds the renewal row count for client script, written only when at least one of the two
    /// tables has rows, so with no data both fields keep whatever value the markup gives them.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField hdnRenCnt;
    protected System.Web.UI.WebControls.HiddenField hdnPreCnt;
    protected void Page_Load(object sender, System.EventArgs e) {
        if (!IsPostBack) {
            System.Web.UI.HtmlControls.HtmlGenericControl bodyControl = (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");
            bodyControl.Attributes.Add("onload", "on_load()");
            System.Text.StringBuilder report = new System.Text.StringBuilder();
            NsCAPDAL.CAPStoresDAL dal = new NsCAPDAL.CAPStoresDAL();
            // The DataSet must carry at least two tables, or the indexing below throws: table 0
            // feeds the Premium section and table 1 the Renewals section.
            System.Data.DataSet renew = dal.GetVehicleInsuranceRenewalDetails();
            System.Data.DataTable preTbl = renew.Tables[0];
            System.Data.DataTable renTbl = renew.Tables[1];
            if (preTbl.Rows.Count > 0 || renTbl.Rows.Count > 0) {
                hdnPreCnt.Value = preTbl.Rows.Count.ToString();
                hdnRenCnt.Value = renTbl.Rows.Count.ToString();
            }
            report.Append("<div id='tblReport' style='background-color:White'>");
            report.Append(General.ReportHead("INSURANCE PREMIUM/RENEWAL DUE DATES REPORT"));
            // The header defines eight columns, which is why each section heading row below uses
            // colspan 8.
            report.Append("<table class='reportTable' border='1' cellspacing='0' cellpadding='2' width='95%'>");
            report.Append("<tr class='reportHeading2' align='left'>");
            report.Append("<td>Sl.No</td>");
            report.Append("<td>Policy No</td>");
            report.Append("<td>Policy Name</td>");
            report.Append("<td>Company</td>");
            report.Append("<td>Premium <br>Amount</td>");
            report.Append("<td>Ending In<br>(Days)</td>");
            report.Append("<td>Vehicle No</td>");
            report.Append("<td>Remarks</td>");
            report.Append("</tr>");
            // Serves as the serial number for premium rows and, after the loop, equals the row
            // count plus one, which the check before the utility buttons relies on.
            int premiumCount = 1;
            // The "Premium" heading row is written only when the table has rows, so an empty table
            // adds nothing to the report.
            if (preTbl != null && preTbl.Rows.Count > 0) {
                report.Append("<tr class='reportData2' align='left'>");
                report.Append("<td colspan='8'><STRONG>Premium</STRONG></td>");
                report.Append("</tr>");
                foreach (System.Data.DataRow oRow in preTbl.Rows) {
                    report.Append("<tr class='reportData2' align='left'>");
                    report.Append("<td>" + premiumCount + "</td>");
                    // Every data value is HTML-encoded, so text from the database cannot break or
                    // inject markup into the report.
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["PolicyNo"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["PolicyName"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["CompanyName"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["PremiumAmount"].ToString()) + "</td>");
                    // Days left is centred only in the premium section; the renewal rows leave it
                    // with the row's left alignment.
                    report.Append("<td align='center'>" + System.Web.HttpUtility.HtmlEncode(oRow["DaysLeft"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["VehicleNo"].ToString()) + "</td>");
                    // The Remarks column is always written empty for every row.
                    report.Append("<td></td>");
                    report.Append("</tr>");
                    premiumCount++;
                }
            }
            // Numbering restarts for the second section, so serials run per section: 3 premium
            // rows and 2 renewal rows show 1, 2, 3 and then 1, 2.
            int renewCount = 1;
            if (renTbl != null && renTbl.Rows.Count > 0) {
                report.Append("<tr class='reportData2' align='left'>");
                report.Append("<td colspan='8'><STRONG>Renewals</STRONG></td>");
                report.Append("</tr>");
                foreach (System.Data.DataRow oRow in renTbl.Rows) {
                    report.Append("<tr class='reportData2' align='left'>");
                    report.Append("<td>" + renewCount + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["PolicyNo"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["PolicyName"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["CompanyName"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["PremiumAmount"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["DaysLeft"].ToString()) + "</td>");
                    report.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["VehicleNo"].ToString()) + "</td>");
                    report.Append("<td></td>");
                    report.Append("</tr>");
                    renewCount++;
                }
            }
            report.Append("</table>");
            report.Append("</div>");
            // Either counter is above 1 only if a data row was written, so with both tables empty
            // the page shows just the title and column headings without the utility buttons.
            if (renewCount > 1 || premiumCount > 1) {
                report.Append("<br/>" + General.AppendUtilityButtons(true, ""));
            }
            divReport.InnerHtml = report.ToString();
        }
    }
}
