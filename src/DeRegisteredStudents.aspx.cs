/*
 * Builds an HTML report of transport de-registrations between two dates, in two tables: students,
 * then employees. ShowReport is called from client script after Page_Load registers the page with
 * the Ajax library, and it returns the markup as a string. It converts both dates, reads a
 * two-table data set from the data layer, and numbers each table's rows from 1. Cell text is
 * HTML-encoded. A null data set gives an error message instead of the report.
 */
using System;
using System.Text;
using System.Data;
using Ajax;

public class Transport_DeRegisteredStudents : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with the Ajax library on every load, so client script can call
        // the methods marked AjaxMethod.
        Utility.RegisterTypeForAjax(typeof(Transport_DeRegisteredStudents));
    }

    [AjaxMethod()]
    public string ShowReport(string fromDate, string toDate)
    {
        StringBuilder str = new StringBuilder();
        // Both bounds pass through General.DateConversion before the query, so callers send dates
        // in the form the page collects them.
        fromDate = General.DateConversion(fromDate);
        toDate = General.DateConversion(toDate);

        NsCAPDAL.CAPStoresDAL objDAL = new NsCAPDAL.CAPStoresDAL();
        DataSet resultData = objDAL.GetTransportDeRegisteredStudentsList(fromDate, toDate);
        DataTable dtStudents = null;
        DataTable dtEmployees = null;

        // The data set must hold at least two tables, students first and employees second; the
        // loops below read both.
        if (resultData != null)
        {
            dtStudents = resultData.Tables[0];
            dtEmployees = resultData.Tables[1];
        }

        if (resultData != null)
        {
            str.Append("<div id='tblReport' style='background-color:White'>");
            str.Append(General.ReportHead("TRANSPORT DE-REGISTERED STUDENTS LIST"));

            str.Append("<table  cellspacing='0' cellpadding='2' width='80%'>");
            str.Append("<tr class='reportHeading2WithBackground' align='left'>");
            str.Append("<td class='cellBorder'>Sl.No</td>");
            str.Append("<td class='cellBorder'>Roll.No</td>");
            str.Append("<td class='cellBorder'>Student Name</td>");
            str.Append("<td class='cellBorder'>Date</td>");
            str.Append("<td class='cellBorder'>Remarks</td>");
            str.Append("</tr>");
            // The serial number is set apart from the row index. For example, three students give
            // the numbers 1, 2 and 3.
            int count = 1;
            foreach (DataRow dr in dtStudents.Rows)
            {
                str.Append("<tr align='left'>");
                str.Append("<td class='cellBorder'>" + count + "</td>");
                str.Append("<td class='cellBorder'>" + System.Web.HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                str.Append("<td class='cellBorder'>" + System.Web.HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                str.Append("<td class='cellBorder'>" + System.Web.HttpUtility.HtmlEncode(dr["Date"].ToString()) + "</td>");
                // The leading non-breaking space gives the Remarks cell some content even when the
                // remark is empty.
                str.Append("<td class='cellBorder'>&nbsp;" + System.Web.HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                str.Append("</tr>");
                count++;
            }
            // colspan 5 matches the five header columns, so the message spans the full table
            // width.
            if (dtStudents.Rows.Count == 0)
            {
                str.Append("<tr class='reportData2' align='left'>");
                str.Append("<td colspan='5' class='cellBorder'>Sorry! No students found.</td>");
                str.Append("</tr>");
            }
            str.Append("</table>");
            str.Append("<div class='reportHeading1' style='padding:5px;'> TRANSPORT DE-REGISTERED EMPLOYEE LIST</div>");
            str.Append("<table  cellspacing='0' cellpadding='2' width='80%'>");
            str.Append("<tr class='reportHeading2WithBackground' align='left'>");
            str.Append("<td class='cellBorder'>Sl.No</td>");
            str.Append("<td class='cellBorder'>Employee Code</td>");
            str.Append("<td class='cellBorder'>Employee Name</td>");
            str.Append("<td class='cellBorder'>Date</td>");
            str.Append("<td class='cellBorder'>Remarks</td>");
            str.Append("</tr>");
            // The counter restarts, so employee numbering begins again at 1 and does not continue
            // from the student count.
            count = 1;
            foreach (DataRow dr in dtEmployees.Rows)
            {
                str.Append("<tr align='left'>");
                str.Append("<td class='cellBorder'>" + count + "</td>");
                str.Append("<td class='cellBorder'>" + System.Web.HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                str.Append("<td class='cellBorder'>" + System.Web.HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                str.Append("<td class='cellBorder'>" + System.Web.HttpUtility.HtmlEncode(dr["Date"].ToString()) + "</td>");
                str.Append("<td class='cellBorder'>&nbsp;" + System.Web.HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                str.Append("</tr>");
                count++;
            }
            if (dtEmployees.Rows.Count == 0)
            {
                str.Append("<tr class='reportData2' align='left'>");
                str.Append("<td colspan='5' class='cellBorder'>Sorry! No employees found.</td>");
                str.Append("</tr>");
            }
            str.Append("</table>");
            str.Append("</div>");
            // The utility buttons appear when at least one student or employee was listed.
            if (dtStudents.Rows.Count + dtEmployees.Rows.Count > 0)
            {
                str.Append("<br/>" + General.AppendUtilityButtons(true, ""));
            }
        }
        else
        {
            // Only a null data set reaches this branch; an empty one still renders both tables
            // with their "no rows" messages.
            str.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return str.ToString();
    }
}
