/*
 * Backs a halt maintenance page whose client script calls these methods through Ajax. One method
 * renders the halt grid as HTML, with its buttons controlled by the caller's permission flags, and
 * two others save or delete a halt through CAPStoresDAL. The page load registers the class for
 * Ajax and, on the first request, hooks the master page body's onload to the client start-up
 * function; the grid itself is fetched afterwards.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Transport_halts : System.Web.UI.Page
{
    NsCAPDAL.CAPStoresDAL objDAL;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the Ajax proxies for this
        // class stay available to the page script.
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_halts));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [Ajax.AjaxMethod]
    public string ShowHaltNames(bool allowNew,bool allowEdit,bool allowDelete) {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        objDAL = new NsCAPDAL.CAPStoresDAL();
        DataTable halts = objDAL.GetHaltNames();

        //NewHalt Button
        if (allowNew)
        {
            sb.Append("<table width='75%' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr><td align='left'><input type='button' value='New Halt' class='newbuttonStyle' onclick='_onNewClick()'/></td></tr>");
            sb.Append("</table>");
        }

        sb.Append("<table width='75%' cellpadding='2' cellspacing='0' class='popupTable'>");
        sb.Append("<tr class='gvHeaderStyle'><td>Sl.No</td><td align='left'>Halt</td><td align='right'>Amount</td><td></td><td></td></tr>");
        int slNo = 1;
        // The flag flips once per row, so the first, third and fifth rows get class evenRow and
        // the others get no class.
        bool isalternet=true;
        string trclass;
        foreach (DataRow dr in halts.Rows)
        {
            trclass = string.Empty;
            if (isalternet)
            { 
                trclass = "class='evenRow'"; isalternet = false;
            }
            else
            { isalternet = true; }
            // The row's name attribute carries HaltId; the edit div passes only itself to
            // _onEditClick, while the delete div passes the id directly.
            sb.Append("<tr name='" + dr["HaltId"].ToString() + "' " + trclass + "><td>" + slNo + "</td>");
            sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["HaltName"].ToString()) + "</td>");
            // Formats to two decimals, e.g. 12.5 becomes 12.50.
            sb.Append("<td align='right'>" + String.Format("{0:0.00}", dr["Amount"]) + "</td>");
            sb.Append("<td>");
            if (allowEdit)
            {
                sb.Append("<div class='editimage' onclick='_onEditClick(this)'></div>");
            }
            sb.Append("</td>");
            sb.Append("<td>");
            if (allowDelete)
            {
                sb.Append("<div class='deleteimage' onclick='_onDeleteClick(" + dr["HaltId"].ToString() + ")'></div>");
            }
            sb.Append("</td>");
            sb.Append("</tr>");
            slNo++;
        }
        sb.Append("</table>");
        // slNo starts at 1 and rises once per row, so this is true only with more than ten halts;
        // e.g. eleven halts leave slNo at 12 and add a second New Halt button below the grid.
        if (slNo > 10)
        {
            if (allowNew)
            {
                //NewHalt Button
                sb.Append("<table width='75%' cellpadding='2' cellspacing='0'>");
                sb.Append("<tr><td align='left'><input type='button' value='New Halt' class='newbuttonStyle' onclick='_onNewClick()'/></td></tr>");
                sb.Append("</table>");
            }
        }
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string SaveHaltName(int haltId, string haltName, double amount) {
        // Without a UserId in session the call returns the marker SE and never touches the
        // database.
        if (Session["UserId"] == null) return "SE";
        objDAL = new NsCAPDAL.CAPStoresDAL();
        return objDAL.InsertUpdateHalt(haltId, haltName, amount);
    }

    [Ajax.AjaxMethod]
    public string DeleteHalt(int haltId) {
        if (Session["UserId"] == null) return "SE";
        objDAL = new NsCAPDAL.CAPStoresDAL();
        return objDAL.DeleteHalt(haltId);
    }
}
