/*
 * Builds an HTML report of every driver returned by the data layer, one table row per driver, in
 * answer to an Ajax call. Page_Load registers the page class with the Ajax utility so the client
 * can call ShowDriversList. That method returns the finished markup as a string instead of
 * rendering it through server controls. Text cell values are HTML-encoded, and the licence valid
 * date cell also carries the days left until that date.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Data;
using System.Text;


using Ajax;
public partial class Transport_rptdrivers : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_rptdrivers));
    }

    /// <summary>
    /// Returns one of three results: the full report followed by the utility button bar, a 'No data
    /// found' span when the table has no rows, or a 'Database error' span when the data layer
    /// returns null.
    /// </summary>
    [AjaxMethod]
    public string ShowDriversList()
    {
        StringBuilder sbHTML = new StringBuilder();

        CAPStoresDAL objdal = new CAPStoresDAL();
        DataTable dtBooks = objdal.GetDriversList();
        if (dtBooks != null)
        {
            if (dtBooks.Rows.Count > 0)
            {
                sbHTML.Append("<div id='tblReport' style='background-color:White'>");
                sbHTML.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable' id='tbllist'>");
                sbHTML.Append("<tr><td align='center'>"+General.ReportHead("DRIVERS DETAILS")+"</td></tr>");
                sbHTML.Append("<tr><td valign='top'>");
                sbHTML.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sbHTML.Append("<tr class='reportHeading2WithBackground'>");
                sbHTML.Append("<td class='headcellBorder'>Sl.No</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Code</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Name of the Driver</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Date of Birth</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Date of Joining</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Licence No</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Valid Date</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Experience<br/>(Years)</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Mobile.No</td>");
                sbHTML.Append("</tr>");
                // Serial number for the first column, starting at 1 and rising by one per row.
                int count = 1;
                DateTime dt;
                double tm;
                foreach (DataRow dr in dtBooks.Rows)
                {
                    // The valid date is converted from the display format before parsing; a driver
                    // saved without one gets no day count.
                    bool hasDate = DateTime.TryParse(General.DateConversion(dr["validdate"].ToString()), out dt);
                    // When parsing fails, dt holds DateTime.MinValue, so this difference is
                    // meaningless; hasDate discards it below.
                    TimeSpan ts = dt - General.ConvertUTCTimeToIndianTime();
                    tm = ts.TotalDays;
                    sbHTML.Append("<tr>");
                    sbHTML.Append("<td class='cellBorder'>" + count + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["drivercode"].ToString()) + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["drivername"].ToString()) + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["dob"].ToString()) + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["doj"].ToString()) + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["licenceno"].ToString()) + "</td>");
                    // Whole days left, rounded down. A valid date 9.5 days ahead gives 9, and one
                    // half a day past gives -1, because Floor moves negative values away from
                    // zero. A row without a parseable date gets an empty string.
                    string days = hasDate ? Math.Floor(tm).ToString() : "";
                    // The day count goes into the title and name attributes, not the visible text,
                    // which shows the stored date as it is.
                    sbHTML.Append("<td class='cellBorder' align='left' title='" + days + "' name='" + days + "'>" + HttpUtility.HtmlEncode(dr["validdate"].ToString()) + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["experience"].ToString()) + "</td>");
                    sbHTML.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["mobileno"].ToString()) + "</td>");
                    sbHTML.Append("</tr>");
                    count++;
                }
                sbHTML.Append("</table>");
                sbHTML.Append("</td></tr>");
                sbHTML.Append("</table>");
                sbHTML.Append("</div>");
                sbHTML.Append("</br>");
                // The utility buttons follow the report only when rows exist; the two message
                // cases get none.
                sbHTML.Append(General.AppendUtilityButtons(true, string.Empty));
            }
            else
            {
                sbHTML.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sbHTML.Append("<span class='style24'>Database error</span>");
        }
        return sbHTML.ToString();
    }
}
