/*
 * Stores the report filters sent by the browser in session state and returns an iframe that loads
 * the expenditure report page. SubmitBtn is exposed to client script through the Ajax library's
 * attribute, and the session values are set before the iframe's own request for the report page is
 * made.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using Ajax;

public partial class Transport_ExpenditureReport : System.Web.UI.Page
{
    protected Label lblError;
    protected DropDownList ddlVehicle;
    protected DropDownList ddlExpenditure;
    [Ajax.AjaxMethod]
    public string SubmitBtn(string fromDt, string toDt, int vehicleid,int expid)
    {
        StringBuilder sb = new StringBuilder();
        // If either date is empty, both session dates are cleared, so a half-filled range never
        // reaches the session; otherwise both raw strings are stored.
        if (fromDt == "" || toDt == "") { this.Session["FromDt"] = null; this.Session["ToDt"] = null; }
        else
        {
            this.Session["FromDt"] = fromDt;
            this.Session["ToDt"] = toDt;
        }

        this.Session["VehicleId"] = vehicleid;
        this.Session["ExpId"] = expid;
        sb.Append(@"<iframe src='transportreports/rptexpenditurereport.aspx' width='100%' height='500px' id='frmReport' name='frmReport'></iframe>");
        return sb.ToString();
    }
}
