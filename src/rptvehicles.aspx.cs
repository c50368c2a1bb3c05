/*
 * Produces the vehicles list report. Page_Load only registers the page for Ajax.
 * VehiclesListReport builds the full report HTML from GetVehiclesList: a General.ReportHead title
 * over a serial-numbered table inside div tblReport, followed by the buttons from
 * General.AppendUtilityButtons. A null result and an empty result each produce their own message
 * instead of a table.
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

public class Transport_rptvehicles : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_rptvehicles));
    }

    [Ajax.AjaxMethod]
    public string VehiclesListReport()
    {
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL objdal = new CAPStoresDAL();
        DataTable resultdata = objdal.GetVehiclesList();
        // A null table is reported as an error getting data, and an empty table as no data found.
        if (resultdata != null)
        {
            if (resultdata.Rows.Count > 0)
            {
                // The report is wrapped in div tblReport, separate from the utility buttons
                // appended after it.
                sb.Append("<div id='tblReport' style='background-color:White'>");
                sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                sb.Append("<tr><td align='center'>" + General.ReportHead("VEHICLES LIST") + "</td></tr>");
                sb.Append("<tr><td valign='top' align='left'>");
                sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sb.Append("<tr class='reportHeading2WithBackground'>");
                sb.Append("<td class='headcellBorder'>Sl.No</td>");
                sb.Append("<td class='headcellBorder' align='left'>Reg.No</td>");
                sb.Append("<td class='headcellBorder' align='left'>Type Of Vehicle</td>");
                sb.Append("<td class='headcellBorder' align='left'>Model</td>");
                sb.Append("<td class='headcellBorder' align='right'>Capacity</td>");
                sb.Append("</tr>");
                // rno numbers the rows from 1 in the order the data layer returns them.
                int rno = 1;
                foreach (DataRow dr in resultdata.Rows)
                {
                    sb.Append("<tr>");
                    sb.Append("<td class='cellBorder'>" + rno + "</td>");
                    // Only the registration number is HTML-encoded; type, model and capacity are
                    // written as returned.
                    sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RegistrationNumber"].ToString()) + "</td>");
                    sb.Append("<td align='left' class='cellBorder'>" + dr["VehicleType"].ToString() + "</td>");
                    sb.Append("<td align='left' class='cellBorder'>" + dr["Model"].ToString() + "</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + dr["Capacity"].ToString() + "</td>");
                    sb.Append("</tr>");
                    rno++;
                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("</div>");
                // The buttons are appended after the report div and get a script that clears
                // divreport and then calls ResizeIFrame.
                sb.Append("<br/>" + General.AppendUtilityButtons(true,"$('#divreport').html('');ResizeIFrame();"));
            }
            else
            {
                sb.Append("<span class='style24'>No data found !</span>");

            }
        }
        else
        {
            sb.Append("<span class='style24'>Error when getting data !</span>");
        }
        return sb.ToString();
    }
    

}
