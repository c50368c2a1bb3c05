/*
 * Builds the HTML fragments of a transport routes report, which client script fetches through Ajax
 * after the page load registers this class and, on the first request, hooks the master body's
 * onload. FillRoutes renders a route list box whose clicks call _showHalts, and HaltSearch renders
 * matching halts with route links that call the same function. ShowHalts then renders each route's
 * details together with its halts, and ShowOnlyHalts lists the halts from GetHalts with their
 * amounts. Each Ajax method makes its own CAPStoresDAL and returns a short message span when the
 * data-access call fails or, for the list and the search, finds no rows.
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
using System.Text;
using NsCAPDAL;
using System.Data.SqlClient;

public partial class Transport_routesreport : System.Web.UI.Page
{
    CAPStoresDAL objStores;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_routesreport));
        if (!IsPostBack)
        {
            // The master page is expected to expose a body control named MasterBody; if it is
            // absent, the onload hook is skipped without error.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [AjaxMethod]
    public string FillRoutes()
    {
         StringBuilder sb = new StringBuilder();
        objStores = new CAPStoresDAL();
        DataTable routesDT = objStores.GetRoutesList();
        // A null table and an empty one both fall through to the same no-routes message.
        if (routesDT != null && routesDT.Rows.Count > 0)
        {
            // The list opens with an option of value 0 labelled All ahead of the real routes; size
            // 4 makes it a scrolling box, and a click passes the select element itself to
            // _showHalts.
            sb.Append("<div>Route.No => Start Point</div><select id='ddlRoutes' style='width:50%' size='4' onclick='_showHalts(this)'><option value='0'>All</option>");
            string strDisplayText=String.Empty;
            foreach (DataRow dr in routesDT.Rows)
            {
                // RouteNo is upper-cased and right-padded with spaces to ten characters before
                // encoding, e.g. "r5" and "main gate" give "R5        =>MAIN GATE"; a RouteNo
                // longer than ten characters is kept whole, not cut.
                strDisplayText = HttpUtility.HtmlEncode(dr["RouteNo"].ToString().ToUpper().PadRight(10, ' '))+" =>"+HttpUtility.HtmlEncode(dr["StartPoint"].ToString().ToUpper());
                sb.Append("<option value='" + dr["RouteId"].ToString() + "'>" + strDisplayText + "</option>");
            }
            sb.Append("</select>");
        }
        else
        {
            sb.Append("<span class='style24'>No rooutes</span>");
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string ShowHalts(int RouteId,bool AllowPrint)
    {
        StringBuilder sb = new StringBuilder();
        objStores = new CAPStoresDAL();
        DataSet ds = objStores.GetRoutesAndHalts(RouteId);
        // The call must yield exactly two tables, routes first and halts second; a null result or
        // any other table count gives only the error span.
        if (ds != null && ds.Tables.Count==2)
        {
            DataTable routesDT = ds.Tables[0];
            DataTable haltsDT = ds.Tables[1];
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='98%' style='border-color:Black;border-width:1px;border-collapse:collapse;border-style:solid' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr><td>");
            sb.Append(General.ReportHead("ROUTES & HALTS"));
            sb.Append("</tr></td>");
            foreach (DataRow dr in routesDT.Rows)
            {
                //Routines Table
                sb.Append("<tr><td>");
                sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
                sb.Append("<tr class='reportHeading2WithBackground'><td colspan='2'  align='right'>ROUTE.NO - </td><td colspan='2' align='left'>" + HttpUtility.HtmlEncode(dr["RouteNo"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right' style='width:20%' class='reportHeading2'>Starting Point :</td><td align='left' class='reportData1' style='width:30%'>" + HttpUtility.HtmlEncode(dr["StartPoint"].ToString().ToUpper()) + "</td>");
                sb.Append("<td align='right' style='width:20%' class='reportHeading2'>Vehicle.No :</td><td align='left' class='reportData1'>" + HttpUtility.HtmlEncode(dr["VehicleNo"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right' class='reportHeading2'>Driver Name :</td><td align='left' class='reportData1'> " + HttpUtility.HtmlEncode(dr["DriverName"].ToString()) + "</td>");
                sb.Append("<td align='right' class='reportHeading2'>Mobile.No :</td><td align='left'>" + HttpUtility.HtmlEncode(dr["MobileNo"].ToString()) + "</td></tr>");
                sb.Append("</table>");
                sb.Append("</td></tr>");
                //Halts Table
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2'>");
                sb.Append("<tr class='reportHeading2WithBackground'><td align='left' class='cellBorder'>HALT</td><td align='left' class='cellBorder'>Time</td><td align='right' class='cellBorder'>Amount</td></tr>");
                // Picks the current route's halts by filtering the second table on RouteId,
                // keeping that table's row order; a route without halts still gets its heading
                // row, with no halt rows under it.
                DataRow[] drHalts = haltsDT.Select("RouteId=" + dr["RouteId"].ToString());
                foreach (DataRow halt in drHalts)
                {
                    sb.Append("<tr><td align='left' class='cellBorder'>"+HttpUtility.HtmlEncode(halt["Halt"].ToString())+"</td><td align='left' class='cellBorder'>"+HttpUtility.HtmlEncode(halt["BusTime"].ToString())+"</td><td align='right' class='cellBorder'>"+string.Format("{0:0.00}",halt["Amount"])+"</td></tr>");
                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
            }
            sb.Append("</table>");
            sb.Append("</div><br/>");
            // AllowPrint comes straight from the caller and is handed on to the shared button
            // helper.
            sb.Append(General.AppendUtilityButtons(AllowPrint, ""));
        }
        else
        {
            sb.Append("<span class='style24'>Database error !</span>");
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string HaltSearch(string Location)
    {
        StringBuilder sb = new StringBuilder();
        objStores = new CAPStoresDAL();
        // The search text goes to the data layer as given; an empty or null result shows No
        // results found.
        DataTable halts = objStores.GetHaltSearchResult(Location);
        if (halts != null && halts.Rows.Count > 0)
        {
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2' class='popupTable'>");
            sb.Append("<tr class='gvHeaderStyle'><td style='width:10%' align='left'>Route.No</td><td style='width:40%' align='left'>Halt</td><td style='width:40%' align='left'>Start Point</td></tr>");
            foreach (DataRow dr in halts.Rows)
            {
                // Here _showHalts receives the RouteId as a number, whereas the route list passes
                // its select element, so the client function is called with both kinds of
                // argument.
                sb.Append("<tr><td align='left'><span title='view details' class='spanLink' onclick='_showHalts(" + dr["RouteId"].ToString() + ")'>" + HttpUtility.HtmlEncode(dr["RouteNo"].ToString()) + "</span></td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Halt"].ToString().ToUpper()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["StartPoint"].ToString().ToUpper()) + "</td></tr>");
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<span class='style24'>No results found</span>");
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string ShowOnlyHalts() {
        StringBuilder sb = new StringBuilder();
        objStores = new CAPStoresDAL();
        DataTable halts = objStores.GetHalts();
        // Only null counts as failure; an empty table still renders the report heading and column
        // row with no halts.
        if (halts != null)
        {
            sb.Append("<center><div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            sb.Append("<tr><td align='center'>" + General.ReportHead("HALTS") + "</td></tr>");
            sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'><td align='center'>Sl.No</td><td align='left'>Halt</td><td align='right'>Amount</td></tr>");
            // sno numbers the rows from 1 in the order GetHalts returns them.
            int sno = 1;
            foreach (DataRow dr in halts.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td align='center' class='cellBorder'>"+sno+"</td>");
                sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["Halt"].ToString()) + "</td>");
                sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}",dr["Amount"]) + "</td>");
                sb.Append("</tr>");
                sno++;
            }
            sb.Append("</table></td></tr>");
            sb.Append("</table>");
            sb.Append("</div></center>");
            // The helper is always passed true here, unlike ShowHalts, where the caller decides.
            sb.Append("<br/>"+General.AppendUtilityButtons(true,""));
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
}
