/*
 * Page code-behind that works out the next log book register number for the company and division
 * held in the session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CERP;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Xml.Serialization;
public partial class logbook : System.Web.UI.Page
{
    string transSubCode;

    protected void Page_LoadComplete(object sender, EventArgs e)
    {


    }

    public string GetSlno()
    {
        // The next number is the highest regno for this company and division plus one, so 41 gives
        // 42; with no matching rows MAX is NULL, and the result is NULL too.
        string qry = "select max(regno) + 1 as slno from CERPLogBook " +
                     "where compcode=@CompCode and divcode=@DivCode";
        SqlCommand cmdSlno = new SqlCommand(qry);
        cmdSlno.Parameters.AddWithValue("@CompCode", Convert.ToString(Session["CompCode"]));
        cmdSlno.Parameters.AddWithValue("@DivCode", Convert.ToString(Session["DivCode"]));
        cSqlDB dbq = new cSqlDB();
        DataSet ds = dbq.FetchData(cmdSlno);
        string slno = ds.Tables[0].Rows[0]["slno"].ToString();
        return slno;
    }
}
