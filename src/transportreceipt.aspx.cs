/*
 * Backs a transport fee receipt page for students. getDueTransDets looks up a roll number and
 * returns HTML with the student's details. When something is due, it adds a date box, an editable
 * amount prefilled with the balance, and Submit/Cancel buttons; saveTranReceipt then stores the
 * receipt. Page_Load registers the class for Ajax and points the master body's onload at
 * IntlzControls().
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
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Web.Services;
using System.Data.SqlClient;
using CERP;
public partial class transportreceipt : System.Web.UI.Page
{
    CAPStoresDAL storDal;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(transportreceipt));
        HtmlGenericControl master = (HtmlGenericControl)Master.FindControl("MasterBody");
        master.Attributes.Add("onload", "IntlzControls()");
    }
    [Ajax.AjaxMethod()]
    public string getDueTransDets(string rollno)
    {
        storDal = new CAPStoresDAL();
        StringBuilder build = new StringBuilder();
        DataSet ds = new DataSet();
        ds = storDal.GetStudentTransportDue(rollno);
        // A null DataSet yields an empty string.
        if (ds != null)
        {
            // The student header needs at least two tables and a row in the first.
            if (ds.Tables.Count > 1 && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dtt = new DataTable();
                dtt = ds.Tables[0];
                build.Append("<table cellpadding='2' width='80%'><tr><td align='right' style='width:15%'><b>StudentName :</b></td><td style='width:25%'>" + HttpUtility.HtmlEncode(dtt.Rows[0]["StudentName"].ToString()) + "</td>");
                build.Append("<td align='right' style='width:15%'><b>Course :</b></td><td style='width:25%'>" + HttpUtility.HtmlEncode(dtt.Rows[0]["Course"].ToString()) + "</td></tr>");
                build.Append("<tr><td align='right'><b>Branch :</b></td><td>" + HttpUtility.HtmlEncode(dtt.Rows[0]["Branch"].ToString()) + "</td>");
                build.Append("<td align='right'><b>Semester :</b></td><td>" + HttpUtility.HtmlEncode(dtt.Rows[0]["Semester"].ToString()) + "</td></tr></table>");
            }
            // The payment section needs exactly two tables and a row in the first; any other shape
            // gives the "No data found" message instead.
            if (ds.Tables.Count == 2 && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = new DataTable();
                dt = ds.Tables[1];
                // An empty second table leaves only the student header in the output.
                if (dt.Rows.Count > 0)
                {
                    double Amtpay = double.Parse(dt.Rows[0]["Amount"].ToString());
                    double AmtPaid = double.Parse(dt.Rows[0]["AmountPaid"].ToString());
                    // Due is payable minus paid; for example, 5000 - 3000 = 2000, which prefills
                    // txtAmtPaid.
                    double dueamt = Amtpay - AmtPaid;
                    build.Append("<table cellpadding='2' width='90%' id='tblstudent' class='popupTable'><tr><td align='right' style='width:40%'><b>Amount Payable :</b></td><td style='width:40%'>" + Amtpay + "</td></tr>");
                    build.Append("<tr><td align='right' style='width:40%'><b>Amount Paid :</b></td><td style='width:40%'>" + AmtPaid + "</td></tr>");
                    // When nothing is due, only the two figures are shown; any non-zero
                    // difference, including a negative one, shows the inputs and buttons.
                    if (dueamt != 0)
                    {
                        build.Append("<tr>");
                        build.Append("<td align='right'><b>Date :&nbsp;</b></td>");
                        build.Append("<td><input type='text' id='txtDate' name='txtDate' class='datePicker'/></td>");
                        build.Append("</tr>");
                        build.Append("<tr></tr>");
                        build.Append("<tr><td align='right'><b>Due Amount :</b></td><td><input type='text' id='txtAmtPaid' value='" + dueamt + "' /></td></tr>");
                        build.Append("<tr><td align='center' colspan='2'><input type='button' value='Submit' class='buttonStyle' onclick='OnSubmitClk()' />&nbsp;<input type='button' class='buttonStyle' value='Cancel' onclick='OnCancelClk()' /></td></tr>");
                    }
                    build.Append("</table>");
                }
            }
            else
            {
                build.Append("<p style='color:Blue;font-weight:bold'>No data found</p>");
            }
        }
        return build.ToString();
    }
    [Ajax.AjaxMethod()]
    public string saveTranReceipt(string rollNo, string receiptdate, int Amount)
    {
        storDal = new CAPStoresDAL();
        // The receipt date is converted with General.DateConversion. Amount arrives as a whole
        // number, and the DAL's reply string is returned.
        return storDal.InsertTransportReceipt(rollNo, General.DateConversion(receiptdate), Amount);
    }
}
