using CERP;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


public partial class Trnsport_VehicleExpenditure : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserType"] == null || Session["Compcode"] == null || Session["Divcode"] == null || (string)(Session["Options"]) == "5")
        {
            Response.Redirect("~/ErrorPage.aspx?nolink=0");
            return;
        }

        if (!IsPostBack)
        {
            string _VehNo;
            DataSet dsvehNo;
            string SubGroup;
         
            cSqlDB _Conn = new cSqlDB();

            // Looks up the control account of the VehicleMaster screen; the subgroup query below
            // depends on it.
            string qry = "Select ddlAcPosting from CERPTransACPostingMaster where divcode = @DivCode and  ddlScreenName=" + "'" + "VehicleMaster" + "'" + "";
            SqlCommand cmdVehNo = new SqlCommand(qry);
            cmdVehNo.Parameters.AddWithValue("@DivCode", Session["Divcode"].ToString());
            dsvehNo = _Conn.FetchData(cmdVehNo);
            _VehNo = dsvehNo.Tables[0].Rows[0]["ddlAcPosting"].ToString();

            // A null substutioncode becomes 0, so the text reads like "0-Name" instead of the
            // whole text being null.
            SubGroup = "select SubCode,IsNull(substutioncode,0) + '-' + substutionname as substutionname" +
                            " from " + Session["BaseCurrency"].ToString() + "_CERPTransSubMaster" +
                            " where (SubGroupCode =" +
                            " (Select SubGroupCode from " + Session["BaseCurrency"].ToString() + "_CERPTransSubGroup" +
                                    " where (ControlAccountCode = @VehNo))" +
                                             "and (CompCode=@CompCode)" +
                                             "and (DivCode=@DivCode))";

            SqlCommand cmd2 = new SqlCommand();
            cmd2.CommandType = CommandType.Text;
            // This list is bound to SubCode and substutionname, which this query does not return,
            // so binding depends on those columns existing.
            cmd2.CommandText = @"Select ddlAcPosting FROM  CERPTransACPostingMaster where ddlScreenName='VehicleExpend' and Divcode = @DivCode";
            cmd2.Parameters.AddWithValue("@DivCode", Session["Divcode"].ToString());
            DataSet dsAccountMaster = _Conn.FetchData(cmd2);

            drpVehNoSearch.DataValueField = "SubCode";
            drpVehNoSearch.DataTextField = "substutionname";
            drpVehNoSearch.DataSource = dsAccountMaster;
            drpVehNoSearch.DataBind();

            SqlCommand cmdSubGroup = new SqlCommand(SubGroup);
            cmdSubGroup.Parameters.AddWithValue("@VehNo", _VehNo);
            cmdSubGroup.Parameters.AddWithValue("@CompCode", Session["CompCode"].ToString());
            cmdSubGroup.Parameters.AddWithValue("@DivCode", Session["DivCode"].ToString());
            DataSet dsVehicleNo = _Conn.FetchData(cmdSubGroup);
            ddlVehNo.DataSource = dsVehicleNo;
            ddlVehNo.DataValueField = "SubCode";
            ddlVehNo.DataTextField = "substutionname";
            ddlVehNo.DataBind();

            // Expense types are limited to those assigned to the signed-in user for this company
            // and division.
            qry = "select  SubCode,SubDetail from " + Session["BaseCurrency"].ToString() + "_CERPUserSubMaster" +
                            " where (UserID = @UserID) and (CompCode = @CompCode)" +
                             " and (DivCode = @DivCode)";

            SqlCommand cmdExpD = new SqlCommand(qry);
            cmdExpD.Parameters.AddWithValue("@UserID", Session["UserID"].ToString());
            cmdExpD.Parameters.AddWithValue("@CompCode", Session["CompCode"].ToString());
            cmdExpD.Parameters.AddWithValue("@DivCode", Session["DivCode"].ToString());
            DataSet dsExpD = _Conn.FetchData(cmdExpD);
            ddlType.DataSource = dsExpD;
            ddlType.DataValueField = "subcode";
            ddlType.DataTextField = "SubDetail";
            ddlType.DataBind();


            cSqlDB dbqD = new cSqlDB();
            // Driver is turned into minus its absolute value and cast to one character, so only a
            // Driver of 0 gives "0" and 1 gives "-"; a value such as -1 would need two characters.
            qry = "select cast(-abs(Driver) as char(1)) as sex from " + Session["BaseCurrency"].ToString() + "_CERPTransParameters" +
                    " where  CompCode=@CompCode  and DivCode=@DivCode";
            SqlCommand cmdParams = new SqlCommand(qry);
            cmdParams.Parameters.AddWithValue("@CompCode", Convert.ToString(Session["CompCode"]));
            cmdParams.Parameters.AddWithValue("@DivCode", Convert.ToString(Session["DivCode"]));
            DataSet ds = dbqD.FetchData(cmdParams);
            // With no parameters row, the client flag is left at its page default.
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (Convert.ToInt16(ds.Tables[0].Rows[0]["sex"].ToString()) == -1)
                {
                    string script = "<script>_DrvDetailsFromMasters=false;</script>";
                    // Registering the script turns off filling driver details from masters on the
                    // client.
                    Page.RegisterClientScriptBlock("", script);
                }
            }
        }

    }



}
