/*
 * Serves the expenditure-head maintenance page through Ajax methods. insUpdExpenditure saves a
 * head and DelExpenditure removes one. AllExpenditures returns the list as an HTML table string
 * for the client to insert. Page_Load registers the class for Ajax and sets the master body's
 * onload to ExpHeadOnLoad(), so the client script starts there. All data access goes through the
 * one CAPStoresDAL held in a field.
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
public partial class Trnsport_ExpenditureHeads : System.Web.UI.Page
{
    CAPStoresDAL dal = new CAPStoresDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Trnsport_ExpenditureHeads));
        HtmlGenericControl master = (HtmlGenericControl)Master.FindControl("MasterBody");
        master.Attributes.Add("onload", "ExpHeadOnLoad()");
    }
    [Ajax.AjaxMethod()]
    public string insUpdExpenditure(string mode, int expId, string expediture, int moduleId)
    {
        // Without a logged-in user the call returns the marker "SE" and never reaches the DAL;
        // DelExpenditure uses the same check.
        if (Session["UserId"] == null) return "SE";
        // char.Parse throws unless mode is exactly one character; the DAL's result string is
        // passed back unchanged.
        string strres = dal.InsertUpdateExpenditureHead(char.Parse(mode), expId, expediture, moduleId);
        return strres;
    }
    [Ajax.AjaxMethod()]
    public string AllExpenditures(bool AllowEdit, bool AllowDelete, int moduleId)
    {
        try
        {
            StringBuilder build = new StringBuilder();
            DataTable dt = new DataTable();
            dt = dal.GetExpenditureHeads(moduleId);
            if (dt.Rows.Count > 0)
            {
                build.Append("<table cellpadding='2' id='tblExpeden' style='width:60%' cellspacing='0' class='popupTable'>");
                build.Append("<tr class='gvHeaderStyle'><th align='left'>Expenditure Name</th><th style='width:5%'></th><th style='width:5%'></th></tr>");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The id sits in a hidden first cell, so each row carries its record key while
                    // only the name is shown.
                    build.Append("<tr><td style='display:none'>" + dt.Rows[i]["ExpenditureId"].ToString() + "</td>");
                    build.Append("<td align='left'>" + HttpUtility.HtmlEncode(dt.Rows[i]["ExpenditureName"].ToString()) + "</td>");
                    // Edit and delete icons are always rendered, but hidden with display:none when
                    // the caller's flags deny them.
                    build.Append("<td><div class='editimage' onclick='OnEditRow(this)' style='display:" + (AllowEdit ? "block" : "none") + "'></div></td>");
                    build.Append("<td><div class='deleteimage' onclick='OnDelRow(this)' style='display:" + (AllowDelete ? "block" : "none") + "'></div></td></tr>");
                }
                build.Append("</table>");
            }
            else
            {
                build.Append("<span class='subMainHead'>No Expenditure types</span>");
            }
            return build.ToString();
        }
        catch (Exception ex)
        {
            // Any failure comes back as a red paragraph holding the HTML-encoded message, so the
            // caller still receives markup rather than an exception.
            return "<p style='color:Red;font-weight:bold'>" + HttpUtility.HtmlEncode(ex.Message) + "</p>";
        }
    }
    [Ajax.AjaxMethod()]
    public string DelExpenditure(int expid)
    {
        if (Session["UserId"] == null) return "SE";
        string strres = dal.DeleteExpenditureHead(expid);
        return strres;
    }
}
