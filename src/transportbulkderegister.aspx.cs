/*
 * Lists the transport students of a course, branch and semester as a selectable HTML table and
 * saves bulk de-registrations. ShowTransportStudents builds one row per student with a checkbox
 * holding the roll number, a date box and a remarks box. Its Save button calls
 * onSaveBulkDeRegistration. BulkDeRegistration takes roll numbers, dates and remarks as arrays,
 * converts the dates and passes all three arrays to the data layer.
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
public partial class Transport_transportbulkderegister : System.Web.UI.Page
{
    CAPStoresDAL objdal = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_transportbulkderegister));
    }

    [AjaxMethod]
    public string ShowTransportStudents(int courseid,int branchid,int semesterid)
    {
        StringBuilder sbHTML = new StringBuilder();

        objdal = new CAPStoresDAL();
        DataSet dsStudents = objdal.GetTransportStudents(courseid,branchid,semesterid);
        // Only the third table of the result is read; with null or fewer than three tables, an
        // empty string comes back with no message.
        if (dsStudents != null && dsStudents.Tables.Count>=3)
        {
            DataTable dtStudents = dsStudents.Tables[2];

            if (dtStudents.Rows.Count > 0)
            {
                sbHTML.Append("<table id='tblstudents' cellpadding='2' cellspacing='0' class='popupTable'>");
                sbHTML.Append("<tr class='gvHeaderStyle'>");
                sbHTML.Append("<td>Sl.No</td>");
                sbHTML.Append("<td><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblstudents',1,this)\"/></td>");
                sbHTML.Append("<td align='left'>Roll.No</td>");
                sbHTML.Append("<td align='left'>Student Name</td>");
                sbHTML.Append("<td align='center'>Date</td>");
                sbHTML.Append("<td align='left'>Remarks</td>");
                sbHTML.Append("</tr>");
                int count = 1;

                foreach (DataRow dr in dtStudents.Rows)
                {
                    sbHTML.Append("<tr>");
                    sbHTML.Append("<td>" + count + "</td>");
                    // Each row's checkbox value is its roll number, and the same number is shown
                    // HTML-encoded in the next cell.
                    sbHTML.Append("<td><input type='checkbox' onclick=\"OnClickRowCheckBox('tblstudents',1)\" value='" + HttpUtility.HtmlAttributeEncode(dr["rollno"].ToString()) + "'/></td>");
                    sbHTML.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                    sbHTML.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td>");
                    // The date box defaults to today's date in Indian time, formatted by
                    // General.IndianDateFormat.
                    sbHTML.Append("<td><input type='text' class='datePicker' value='" + General.IndianDateFormat(General.ConvertUTCTimeToIndianTime()) + "'/></td>");
                    sbHTML.Append("<td ><textarea rows='2'></textarea></td>");
                    sbHTML.Append("</tr>");
                    count++;
                }

                sbHTML.Append("<tr>");
                sbHTML.Append("<td align='right' colspan='4'><input type='button' class='buttonStyle' value='Save' onclick='onSaveBulkDeRegistration()'/></td>");
                // Cancel clears the list on the client by emptying #divstudents and calling
                // ResizeIFrame; no server call is made.
                sbHTML.Append("<td align='left' colspan='2'><input type='button' class='buttonStyle' value='Cancel' onclick=\"$('#divstudents').html('');ResizeIFrame();\"/></td>");
                sbHTML.Append("</tr>");
                sbHTML.Append("</table>");
            }
            else
            {
                sbHTML.Append("<span class='style24'>No transport students</span>");
            }
        }

        return sbHTML.ToString();
    }

    [AjaxMethod]
    public string BulkDeRegistration(string[] arrrollno, string[] arrdate, string[] arrremarks)
    {
        objdal = new CAPStoresDAL();
        // Each date is converted in place, overwriting the caller's array element, before the
        // arrays go to BulkTransportDeSubscription; only the length of arrdate drives this loop.
        for (int i = 0; i < arrdate.Length; i++)
        {
            arrdate[i]=General.DateConversion(arrdate[i]);
        }
        return objdal.BulkTransportDeSubscription(arrrollno, arrdate, arrremarks);
    }
}
