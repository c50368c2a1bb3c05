using System;

/// <summary>
/// The vehicle expenditure report for the filters that ExpenditureReport.aspx's SubmitBtn keeps in
/// the session (no dates: all dates); ExpenditureReport.aspx shows it in an iframe.
/// </summary>
public partial class Transport_rptexpenditurereport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Master.FindControl("phMenu").Visible = false;
        litReport.Text = new Transport_ExpenditureReport().ExpenditureReport(Convert.ToInt32(Session["VehicleId"]), Convert.ToInt32(Session["ExpId"]),
            Convert.ToString(Session["FromDt"]), Convert.ToString(Session["ToDt"]));
    }
}
