/*
 * Lists vehicle renewal heads as an HTML table for client script to edit or delete, and forwards
 * save and delete requests to the data layer. Each Ajax method creates its own data-layer object
 * in the objdal field before using it. HtmlText encodes values so they can go inside single-quoted
 * attributes and cell text.
 */
using System;
using Ajax;
using System.Data;
using System.Text;
using System.Web;

public class Transport_vehiclerenewalhead : System.Web.UI.Page
{
    NsCAPDAL.CAPStoresDAL objdal;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_vehiclerenewalhead));
    }

    [AjaxMethod()]
    public string LoadVehicleRenewalHeads()
    {
        StringBuilder str = new StringBuilder();
        objdal = new NsCAPDAL.CAPStoresDAL();
        DataTable dt=objdal.GetVehicleRenewalHeads();
        // A null table shows an error. An empty table still shows the "New Renewal Head" link,
        // with no header row.
        if (dt != null)
        {
            str.Append("<table width='75%' class='popupTable' cellpadding='2' cellspacing='0' id='tblheads'>");
            str.Append("<tr><td align='left' colspan='4'><span class='spanLink' onclick='onNewHeadClick()'>New Renewal Head</span></td></tr>");
            if (dt.Rows.Count > 0)
            {
                str.Append("<tr class='gvHeaderStyle'>");
                str.Append("<td>Sl.No</td>");
                str.Append("<td align='left'>Heade Type</td>");
                str.Append("<td></td><td></td>");
                str.Append("</tr>");
                int count = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row keeps the head id in its name attribute and the head name in its
                    // title. The Edit link passes its own element to onEditHeadClick.
                    str.Append("<tr name='"+HtmlText(dr["headid"].ToString())+"' title='"+HtmlText(dr["headname"].ToString())+"'>");
                    str.Append("<td>" + count + "</td>");
                    str.Append("<td align='left'>" + HtmlText(dr["headname"].ToString()) + "</td>");
                    str.Append("<td align='center'><span class='spanLink' onclick='onEditHeadClick(this)'>Edit</span></td>");
                    // The head id is written into the onclick call as it stands, without HtmlText.
                    str.Append("<td align='center'><span class='spanLink' onclick='onDeleteHeadClick(" + dr["headid"].ToString() + ")'>Delete</span></td>");
                    str.Append("</tr>");
                    count++;
                }
            }
            str.Append("</table>");
        }
        else
        {
            str.Append("<span class='style24'>Error when getting data</span>");
        }
        return str.ToString();
    }

    private static string HtmlText(string value)
    {
        // The apostrophe is also replaced with &#39; because the markup here quotes attributes
        // with single quotes, so an encoded value cannot close the attribute early.
        return HttpUtility.HtmlEncode(value).Replace("'", "&#39;");
    }

    [AjaxMethod()]
    public string SaveHeadName(int headid, string headname)
    {
        objdal = new NsCAPDAL.CAPStoresDAL();
        // Both the id and the name go straight to the data layer, and its string result is
        // returned to the caller as is.
        return objdal.InsertUpdateVehicleRenewalHead(headid, headname);
    }

    [AjaxMethod()]
    public string RemoveRenewalHead(int headid)
    {
        objdal = new NsCAPDAL.CAPStoresDAL();
        return objdal.DeleteVehicleRenewalHead(headid);
    }
}
