/// <summary>
/// Builds a vehicle-by-expense-head spending grid for one month, a custom period or a whole year.
/// On first load, Page_Load fills the year dropdown with the current year and the four before it.
/// On every request it registers this class and AjaxGeneral with the Ajax library, so client script
/// can call ShowExpendituresReport. That method turns its arguments into a from/to date pair and
/// fetches three tables from the data layer. It returns HTML with one row per expense head, one
/// column per vehicle, a Total column, a column-total row and, when spending is positive, the grand
/// total in words.
/// </summary>
public class Transport_rpttotalvehexpend : System.Web.UI.Page {
    protected System.Web.UI.WebControls.DropDownList ddlYear;
    protected void Page_Load(object sender, System.EventArgs e) {
        // Registration happens before the IsPostBack check, so it runs on postbacks too.
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_rpttotalvehexpend));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack) {
            System.Web.UI.HtmlControls.HtmlGenericControl bodyControl = (System.Web.UI.HtmlControls.HtmlGenericControl)this.Master.FindControl("MasterBody");
            // The body onload hook is set only when the master page actually has a MasterBody
            // control.
            if (bodyControl != null) {
                bodyControl.Attributes.Add("onload", "_onBodyLoad()");
            }
            int year = General.ConvertUTCTimeToIndianTime().Year;
            // Runs five times, newest first: if the current year is Y, the list holds Y, Y-1, Y-2,
            // Y-3 and Y-4.
            for (int count = 1; count < 6; count++) {
                this.ddlYear.Items.Add(year.ToString());
                year = year - 1;
            }
        }
    }
    [Ajax.AjaxMethod()]
    public string ShowExpendituresReport(string value1, string value2, string reportType, string monthName) {
        string reportTitle = "";
        int daysInMonth = 0;
        if (reportType == "M") {
            reportTitle = "VEHICLES EXPENDITURE FOR THE MONTH OF " + monthName + ", " + value2;
            // Must run before value1 is overwritten, because it needs the numeric month; int.Parse
            // throws on non-numeric input. For month 4 this gives 30, so the range ends on
            // "30-<monthName>-<year>".
            daysInMonth = System.DateTime.DaysInMonth(int.Parse(value2), int.Parse(value1));
            value1 = "01-" + monthName + "-" + value2;
            // value2 is still the original year on the right-hand side here, so this assignment
            // has to come last.
            value2 = daysInMonth + "-" + monthName + "-" + value2;
        }
        else if (reportType == "P") {
            // The title shows the dates as typed, because it is built before
            // General.DateConversion rewrites them.
            reportTitle = "VEHICLES EXPENDITURE FOR THE PERIOD OF " + value1 + " TO " + value2;
            value1 = General.DateConversion(value1);
            value2 = General.DateConversion(value2);
        }
        else if (reportType == "Y") {
            reportTitle = "VEHICLES EXPENDITURE FOR THE YEAR OF " + value2;
            value1 = "01-Jan-" + value2;
            value2 = "31-Dec-" + value2;
        }
        System.Text.StringBuilder report = new System.Text.StringBuilder();
        NsCAPDAL.CAPStoresDAL dal = new NsCAPDAL.CAPStoresDAL();
        System.Data.DataSet expEnd = dal.ShowAllVehiclesExpenditure(value1, value2);
        // Exactly three tables are required: vehicles, expense heads and the amount rows that join
        // them. Any other shape falls through to the error message.
        if (expEnd != null && expEnd.Tables.Count == 3) {
            System.Data.DataTable vehicles = expEnd.Tables[0];
            System.Data.DataTable expHeads = expEnd.Tables[1];
            System.Data.DataTable expendRep = expEnd.Tables[2];
            // The width is fixed with horizontal scrolling because the number of columns grows
            // with the number of vehicles.
            report.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
            report.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            report.Append("<tr><td align='center'>" + General.ReportHead(reportTitle) + "</td></tr>");
            report.Append("<tr><td valign='top' align='center'>");
            report.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            report.Append("<tr class='reportHeading2WithBackground'>");
            report.Append("<td class='headcellBorder' align='center'>Category\\Vehicle</td>");
            foreach (System.Data.DataRow oRow in vehicles.Rows) {
                report.Append("<td class='headcellBorder' align='center'>" + System.Web.HttpUtility.HtmlEncode(oRow["BusNo"].ToString()) + "</td>");
            }
            report.Append("<td align='right' class='headcellBorder'>Total</td>");
            report.Append("</tr>");
            // Holds one running total per vehicle column, indexed by the vehicle's position in the
            // vehicles table. vCount keeps each inner-loop cell aligned with its slot.
            double[] totVehExp = new double[vehicles.Rows.Count];
            double totExp = 0;
            int vCount = 0;
            foreach (System.Data.DataRow oExRow in expHeads.Rows) {
                // Both values are reset for each expense head, so totExp becomes that head's row
                // total.
                totExp = 0;
                vCount = 0;
                report.Append("<tr>");
                report.Append("<td class='cellBorder' align='left'><b>" + System.Web.HttpUtility.HtmlEncode(oExRow["ExpHead"].ToString()) + "</b></td>");
                foreach (System.Data.DataRow oVRow in vehicles.Rows) {
                    // Looks up the amount for this head and vehicle pair; if several rows match,
                    // only the first one's Amount is used.
                    System.Data.DataRow[] vehExp = expendRep.Select("ExpenditureId=" + oExRow["ExpId"].ToString() + " And VehicleId=" + oVRow["VehicleId"].ToString());
                    if (vehExp.Length > 0) {
                        double amt = System.Convert.ToDouble(vehExp[0]["Amount"]);
                        // The "#,0.00" format adds thousands separators and two decimals, so
                        // 1234.5 shows as "1,234.50".
                        report.Append("<td class='cellBorder' align='right'>" + string.Format("{0:#,0.00}", amt) + "</td>");
                        totExp = totExp + amt;
                        totVehExp[vCount] = totVehExp[vCount] + amt;
                    }
                    else {
                        // A missing pair gives a blank cell and adds nothing to either total.
                        report.Append("<td class='cellBorder'>&nbsp;</td>");
                    }
                    vCount = vCount + 1;
                }
                report.Append("<td align='right' class='cellBorder'>" + string.Format("{0:#,0.00}", totExp) + "</td>");
                report.Append("</tr>");
            }
            report.Append("<tr><td class='cellBorder'><b>TOTAL</b></td>");
            totExp = 0;
            vCount = 0;
            // Writes each vehicle's column total and adds it to totExp, which becomes the grand
            // total of every amount in the grid.
            for (; vCount < totVehExp.Length; vCount = vCount + 1) {
                report.Append("<td align='right' class='cellBorder'><b>" + string.Format("{0:#,0.00}", totVehExp[vCount]) + "</b></td>");
                totExp = totExp + totVehExp[vCount];
            }
            report.Append("<td align='right' class='cellBorder'><b>" + string.Format("{0:#,0.00}", totExp) + "</b></td>");
            report.Append("</tr>");
            // The amount-in-words row appears only when the grand total is positive.
            if (totExp > 0) {
                AmountInWords.AmountInWords amountInWords = new AmountInWords.AmountInWords();
                report.Append("<tr>");
                // After the loop vCount equals the vehicle count, so vCount + 2 spans the label
                // column, every vehicle column and the Total column.
                report.Append("<td align='right' class='cellBorder' colspan='" + (vCount + 2) + "'><b>" + amountInWords.ConvertIntoWords(System.Convert.ToDecimal(totExp)) + "</b></td></tr>");
            }
            report.Append("</table>");
            report.Append("</td></tr>");
            report.Append("</table>");
            report.Append("</div>");
            report.Append("</br>" + General.AppendUtilityButtons(true, ""));
        }
        else {
            // Returned when the data layer gives null or a DataSet without exactly three tables.
            report.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return report.ToString();
    }
}
