/*
 * Lists every row of tblUsers as a link back to this page carrying its UserId; when a userid comes
 * in the query string, it loads that user's row into the session and redirects to Default.aspx.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using NsCAPDAL;

/// <summary>
/// A stand-in for the ERP's sign-in: lists the users as links Login.aspx?userid=N; opening one
/// puts that user's session values in place and goes to Default.aspx.
/// </summary>
public partial class Login : System.Web.UI.Page
{
    protected Label lblError;
    protected Literal litUsers;

    protected void Page_Load(object sender, EventArgs e)
    {
        int userId;
        string requested = Request.QueryString["userid"];
        if (requested != null)
        {
            // Text that is not a number never reaches the query; it and an id with no row both
            // fall through to the error message and the list below.
            DataTable dtUser = int.TryParse(requested, out userId)
                ? Db.Table("select UserId, UserName, UserType, CompCode, DivCode, BaseCurrency, Options from tblUsers where UserId = @id", "@id", userId)
                : null;
            if (dtUser != null && dtUser.Rows.Count > 0)
            {
                DataRow dr = dtUser.Rows[0];
                // Clearing first means no value of a previously loaded user outlives the switch.
                Session.Clear();
                // Kept as text, as the pages read them ((string)Session["Options"], Convert.ToInt16(...)).
                Session["UserId"] = Convert.ToString(dr["UserId"]);
                Session["UserName"] = Convert.ToString(dr["UserName"]);
                Session["UserType"] = Convert.ToString(dr["UserType"]);
                Session["CompCode"] = Convert.ToString(dr["CompCode"]);
                Session["DivCode"] = Convert.ToString(dr["DivCode"]);
                Session["BaseCurrency"] = Convert.ToString(dr["BaseCurrency"]);
                Session["Options"] = Convert.ToString(dr["Options"]);
                Response.Redirect("~/Default.aspx");
                return;
            }
            lblError.Text = "No such user.";
        }

        StringBuilder sb = new StringBuilder("<ul>");
        foreach (DataRow dr in Db.Table("select UserId, UserName, UserType from tblUsers order by UserId").Rows)
        {
            // The id goes into the link as read from the table, while the name and type are
            // HTML-encoded before they are shown.
            sb.Append("<li><a href='" + ResolveUrl("~/Login.aspx?userid=" + dr["UserId"]) + "'>"
                + HttpUtility.HtmlEncode(dr["UserName"].ToString()) + "</a> ("
                + HttpUtility.HtmlEncode(dr["UserType"].ToString()) + ")</li>");
        }
        sb.Append("</ul>");
        litUsers.Text = sb.ToString();
    }
}
