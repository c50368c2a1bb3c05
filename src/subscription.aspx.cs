/*
 * Backs the transport subscription page, where students are subscribed to a halt on a route or
 * unsubscribed with an optional refund. Page_Load registers this class and AjaxGeneral for client
 * calls and copies the query-string type into a hidden field on first load. It also sets the
 * body's onload handler on every load. getHalts, FillHaltNames and FillRoutes return select markup
 * whose option values the client reads. saveSubscription, TransportDeSubscription and FeeDueStd
 * pass converted inputs to the store data layer, and ShowStudentDetails renders the unsubscribe
 * form.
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
using Newtonsoft.Json;
using SendMails;

public partial class subscription : System.Web.UI.Page
{
    CAPStoresDAL storDal = new CAPStoresDAL();
    protected HiddenField hdnType;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(subscription));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        // The type parameter is copied only on the first request; on postbacks the hidden field
        // keeps the value posted back with the form.
        if (!IsPostBack && Request.QueryString["type"] != null)
        {
            hdnType.Value = Request.QueryString["type"];
        }
        HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
        MasterBody.Attributes.Add("onload", "EnblSubOrDesub()");
    }
    [AjaxMethod]
    public string saveSubscription(string rollno, int haltid, string Amt, string date, string transTyp, int routeId)
    {
        // double.Parse and char.Parse throw on a non-numeric amount, or on a transTyp that is not
        // exactly one character.
        return storDal.StudentTransportSubscription(rollno, haltid, double.Parse(Amt), General.DateConversion(date), char.Parse(transTyp), routeId);
    }
    [AjaxMethod]
    public string getHalts(int routeId)
    {
        StringBuilder sb = new StringBuilder();
        DataTable dt = new DataTable();
        storDal = new CAPStoresDAL();
        dt = storDal.GetHaltsByRoute(routeId);
        sb.Append("<select id='ddlHalts' style='width:75%' onchange='getAmount($(this).val())' ><option value='0' >-Select-</option>");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Each option value packs the halt id and amount as "id*amount", so halt 5 costing
            // 1200 gives "5*1200". The onchange passes that whole value to getAmount.
            sb.Append("<option value='" + dt.Rows[i]["HaltId"].ToString() + '*' + dt.Rows[i]["Amount"].ToString()
                + "'>" + HttpUtility.HtmlEncode(dt.Rows[i]["Halt"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    [AjaxMethod]
    public string FillHaltNames()
    {
        StringBuilder sb = new StringBuilder();
        storDal = new CAPStoresDAL();
        DataTable dt = storDal.GetHaltNames();
        // Uses the same ddlHalts id and the same id*amount value format as getHalts, but its
        // change event calls fillRoutes instead of getAmount.
        sb.Append("<select id='ddlHalts' onchange='fillRoutes(this)'>");
        sb.Append("<option value='0'>-Select-</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option value='" + dr["haltid"].ToString() + "*" + dr["amount"].ToString() + "'>" + dr["haltname"].ToString() + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    [AjaxMethod]
    public string FillRoutes(int haltid)
    {
        StringBuilder sb = new StringBuilder();
        // Uses the storDal field as created with the page instance, whereas the other list methods
        // replace it first. A null table yields only the '-Route-' option.
        DataTable dt = storDal.GetRoutesByHalt(haltid);
        sb.Append("<select id='ddlroute'>");
        sb.Append("<option value='0'>-Route-</option>");
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + dr["routeid"].ToString() + "'>" + dr["routeno"].ToString() + "</option>");
            }
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    [AjaxMethod]
    public string TransportDeSubscription(string rollno, int refundAmount, string desubscribeOn, string remarks)
    {
        // Without a UserId in the session, the call returns "SE" and nothing is passed to the data
        // layer.
        if (Session["UserId"] == null) return "SE";
        desubscribeOn = General.DateConversion(desubscribeOn);
        return storDal.StudentTransportDeSubscription(rollno, refundAmount, desubscribeOn, remarks);
    }
    [AjaxMethod]
    public string FeeDueStd(string DueDt)
    {
        return storDal.SetTransportDueDate(General.DateConversion(DueDt));
    }
    [AjaxMethod]
    public string ShowStudentDetails(string rollNo, bool AllowEdit)
    {
        StringBuilder sb = new StringBuilder();
        // Table 0 is read as the student's name row and table 1 as the transport row. A null data
        // set gives the database error message.
        DataSet ds = storDal.GetStudentTransportDue(rollNo);
        if (ds != null)
        {
            DataTable dtName = ds.Tables[0];
            DataTable dtTrans = ds.Tables[1];
            if (dtName.Rows.Count > 0)
            {
                if (dtTrans.Rows.Count > 0)
                {
                    // IsHalt is compared with the exact lower-case string "true". Any other text,
                    // including "True", is reported as not subscribed.
                    if (dtTrans.Rows[0]["IsHalt"].ToString() == "true")
                    {
                        DataRow drName = dtName.Rows[0];
                        sb.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2'>");
                        sb.Append("<tr><td style='width:40%' align='right'>Name</td><td style='width:1%'>:</td><td align='left'>"
                            + HttpUtility.HtmlEncode(drName["StudentName"].ToString()) + "</td></tr>");
                        sb.Append("<tr><td align='right'>Branch</td><td>:</td><td align='left'>"
                            + HttpUtility.HtmlEncode(drName["Branch"].ToString()) + "</td></tr>");
                        sb.Append("</table><br/>");
                        DataRow drTrans = dtTrans.Rows[0];
                        Double d = Convert.ToDouble(drTrans["Amount"]);
                        sb.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2'>");
                        // The "#.00" format prints 1500 as "1500.00" and 0 as ".00".
                        sb.Append("<tr><td style='width:40%' align='right'>Committed Amount</td><td style='width:1%'>:</td><td align='left'>"
                            + d.ToString("#.00") + "</td></tr>");
                        d = 0;
                        d = Convert.ToDouble(drTrans["AmountPaid"]);
                        sb.Append("<tr><td align='right'>Paid.Amount</td><td>:</td><td align='left'>" + d.ToString("#.00") + "</td></tr>");
                        // The return-amount box appears only when the paid amount is above zero,
                        // so no refund can be entered for a student who paid nothing.
                        if (d > 0)
                        {
                            sb.Append("<tr><td align='right'>Return.Amount</td><td>:</td><td align='left'><input type='text' id='txtRAmount' style='text-align:right' /></td></tr>");
                        }
                        sb.Append("<tr><td align='right'>Remarks</td><td>:</td><td align='left'><textarea id='txtRemarks' rows='4' cols='50'></textarea></td></tr>");
                        // When AllowEdit is false, the Submit button is rendered disabled, while
                        // Cancel stays usable.
                        sb.Append("<tr><td align='right'><input type='button' value='Submit' class='buttonStyle' onclick='_desubscribeStudent()' " +
                            (AllowEdit ? "" : "disabled='disabled'") + "/></td>");
                        sb.Append("<td></td><td align='left'><input type='button' value='Cancel' class='buttonStyle' onclick='_onCancel()'/></td></tr>");
                        sb.Append("</table>");
                    }
                    else
                    {
                        sb.Append("<span class='style24'>Student has not subscribe to transport</span>");
                    }
                }
                else
                    sb.Append("<span class='style24'>Student has not subscribe to transport</span>");
            }
            else
                sb.Append("<span class='style24'>Invalid rollnumber</span>");
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
}
