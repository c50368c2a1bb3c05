/*
 * Records vehicle renewal payments. On first load the page binds the vehicle and renewal-head
 * dropdowns, each of which calls showRenewalDetails when changed, and any binding error is shown
 * in lblError. Ajax methods then render the renewal history for a vehicle and head, work out the
 * next renewal date, compare a payment date with the last renewal, and save or remove renewals
 * through CAPStoresDAL. Dates from the client go through General.DateConversion before they are
 * parsed or stored.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;

public class Transport_vehiclerenewalentry : System.Web.UI.Page
{
    private CAPStoresDAL objdal;
    protected DropDownList ddlvehicle;
    protected DropDownList ddlhead;
    protected Label lblError;

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_vehiclerenewalentry));
        if (!IsPostBack)
        {
            try
            {
                objdal = new CAPStoresDAL();
                ddlvehicle.DataTextField = "registrationnumber";
                ddlvehicle.DataValueField = "vehicleid";
                ddlvehicle.DataSource = objdal.GetVehiclesList();
                ddlvehicle.DataBind();
                // Each placeholder is inserted after DataBind, which replaces the item list, so it
                // stays first with value "0".
                ddlvehicle.Items.Insert(0, new ListItem("-Select Vehicle-", "0"));

                ddlhead.DataTextField = "headname";
                ddlhead.DataValueField = "headid";
                ddlhead.DataSource = objdal.GetVehicleRenewalHeads();
                ddlhead.DataBind();
                ddlhead.Items.Insert(0, new ListItem("-Select Head-", "0"));

                ddlvehicle.Attributes.Add("onchange", "showRenewalDetails()");
                ddlhead.Attributes.Add("onchange", "showRenewalDetails()");
            }
            catch (Exception ex)
            {
                // An exception during binding is shown as a message instead of failing the page,
                // which can leave the dropdowns partly filled.
                lblError.Text = "Error:" + ex.Message;
            }

        }
    }
    [Ajax.AjaxMethod]
    public string FillVehicleRenewalDetails(int vehicleid, int headid, bool allowdelete)
    {
        StringBuilder sb = new StringBuilder();
        objdal = new CAPStoresDAL();
        DataTable dt = objdal.GetVehicleRenewalDetails(vehicleid, headid);

        if (dt != null)
        {
            string strduedate = string.Empty;
            if (dt.Rows.Count > 0)
            {
                // The next renewal date comes from the first row only; the header row also carries
                // it in its name attribute.
                strduedate = dt.Rows[0]["nextrendate"].ToString();
            }

            sb.Append("<table width='75%' class='popupTable' cellpadding='2' cellspacing='0' id='tblrenewals'>");
            sb.Append("<tr><td colspan='2' align='left'><span class='spanLink' onclick='onNewRenewalClick()'>New Renewal Entry</span></td>");
            sb.Append("<td align='right' colspan='3'>");
            // With no rows, strduedate stays empty and the next-renewal text is left out.
            if (strduedate != string.Empty)
            {
                sb.Append("Next Renewal Date:&nbsp;" + strduedate);
            }
            sb.Append("</td>");
            sb.Append("</tr>");
            if (dt.Rows.Count > 0)
            {
                sb.Append("<tr class='gvHeaderStyle' name='" + strduedate + "'>");
                sb.Append("<td>Sl.No</td>");
                sb.Append("<td >Renewed Date</td>");
                sb.Append("<td >Prev.Due Date</td>");
                sb.Append("<td align='right'>Amount Paid</td>");
                sb.Append("<td></td>");
                sb.Append("</tr>");
                int sno = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row's serialno goes into the tr name attribute, matching the serialno
                    // parameter of RemoveRenewal.
                    sb.Append("<tr name='" + dr["serialno"].ToString() + "'>");
                    sb.Append("<td>" + sno + "</td>");
                    sb.Append("<td>" + dr["renewon"].ToString() + "</td>");
                    sb.Append("<td>" + dr["prevduedate"].ToString() + "</td>");
                    sb.Append("<td align='right'>" + string.Format("{0:0.00}", dr["paidamount"]) + "</td>");
                    sb.Append("<td>");
                    if (allowdelete)
                    {
                        // The Delete link appears only on the first listed row, and only when
                        // allowdelete is true.
                        if (sno == 1)
                        {
                            sb.Append("<span class='spanLink' onclick='onRenewalDeleteClick(this)'>Delete</td>");
                        }
                    }
                    sb.Append("</td>");

                    sb.Append("</tr>");
                    sno++;
                }
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<span class='style24'>Error when getting renewal details</span>");
        }
        return sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string CalculateNextRenewalDate(string paymentdate, int noofmonths, string duedate)
    {
        paymentdate = General.DateConversion(paymentdate);
        // The start date is the payment date, unless a due date is given and falls later, in which
        // case the due date is used.
        if (duedate != string.Empty)
        {
            duedate = General.DateConversion(duedate);

            // Both converted strings must be readable by DateTime.Parse, which throws a
            // FormatException otherwise.
            if (DateTime.Parse(duedate) > DateTime.Parse(paymentdate))
            {
                paymentdate = duedate;
            }
        }
        DateTime resultdate;

        DateTime d = DateTime.Parse(paymentdate);
        // The result is the start date plus noofmonths, minus one day. For example, a start on the
        // 15th with 12 months ends on the 14th of the same month a year later. AddMonths clamps to
        // the month's end, so a start on 31 January plus one month ends on the day before the last
        // day of February.
        resultdate = d.AddMonths(noofmonths).AddDays(-1);

        return resultdate.ToString("dd/MM/yyyy");
    }
    [Ajax.AjaxMethod]
    public string CheckPaymentDateAndLastRenewalDate(string paymentdate, string lastrenewaldate)
    {
        DateTime pd = DateTime.Parse(General.DateConversion(paymentdate));
        DateTime ld = DateTime.Parse(General.DateConversion(lastrenewaldate));

        // Equal dates pass; only a payment date strictly earlier than the last renewal date
        // returns the message.
        if (pd < ld)
        {
            return "Payment date shouldn't less than last renewal date";
        }

        return string.Empty;
    }
    /// <summary>
    /// The attribute requests read access to session state, which this method needs to read
    /// Session["UserId"].
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string SaveRenewalDetails(int vehicleid, int headid, string paymentdate, string payingamount, string nextrenewaldate, string duedate)
    {

        int userid = 0;
        if (Session["UserId"] != null)
        {
            // A UserId that converts to 0 or less is treated the same as no session, so the method
            // returns "SE".
            userid = Convert.ToInt32(Session["UserId"]);
        }
        if (userid > 0)
        {
            paymentdate = General.DateConversion(paymentdate);
            nextrenewaldate = General.DateConversion(nextrenewaldate);
            if (duedate != string.Empty)
            {
                // The due date is converted only when it is non-empty, so an empty string reaches
                // the data layer unchanged.
                duedate = General.DateConversion(duedate);
            }
            objdal = new CAPStoresDAL();
            // payingamount is read with double.Parse, so empty or non-numeric text throws before
            // the data layer is called.
            return objdal.SaveVehicleRenewalPayment(vehicleid, headid, paymentdate, double.Parse(payingamount), nextrenewaldate, userid, duedate);
        }

        return "SE";
    }
    [Ajax.AjaxMethod]
    public string RemoveRenewal(int vehicleid, int headid, int serialno, string renewdate, string duedate, string paidamount)
    {

        // With no UserId in Session, nothing is removed and "SE" is returned.
        if (Session["UserId"] == null)
        {
            return "SE";
        }
        objdal = new CAPStoresDAL();
        if (duedate != string.Empty)
        {
            duedate = General.DateConversion(duedate);
        }
        // An empty paidamount becomes "0" so double.Parse does not throw; renewdate is passed on
        // without conversion, unlike duedate.
        paidamount = (paidamount == string.Empty) ? "0" : paidamount;
        return objdal.DeleteVehicleRenewal(vehicleid, headid, serialno, renewdate, duedate, double.Parse(paidamount));
    }
}
