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

    protected void Page_Load(object sender, EventArgs e)
    {
        // Any missing session key or Options equal to "5" sends the user to the error page before
        // any query runs; the later lines read these session values without null checks.
        if (Session["UserType"] == null || Session["Compcode"] == null || Session["Divcode"] == null || (string)(Session["Options"]) == "5")
        {
            Response.Redirect("~/ErrorPage.aspx?nolink=0");
            return;
        }

        string sRoleId;
        cSqlDB _Conn = new cSqlDB();
        string qry;
        DataSet dsslno;
        DataSet dsvehNo;
        string _VehNo;
        if (!Page.IsPostBack)
        {
            // Reads the control account configured for the VehicleMaster screen; the page fails
            // here if the division has no such row.
            qry = "Select ddlAcPosting from CERPTransACPostingMaster where divcode = @DivCode and  ddlScreenName=" + "'" + "VehicleMaster" + "'" + "";
            SqlCommand cmdVehNo = new SqlCommand(qry);
            cmdVehNo.Parameters.AddWithValue("@DivCode", Session["Divcode"].ToString());
            dsvehNo = _Conn.FetchData(cmdVehNo);
            _VehNo = dsvehNo.Tables[0].Rows[0]["ddlAcPosting"].ToString();

            // The table prefix comes from the BaseCurrency session value, so each base currency
            // has its own set of transport tables.
            String Vehicle_Group = "select substutionname as substutionName,cast(isnull(VehRunningCostPerKm,'0') as varchar(20)) as VehRunningCostPerKm from " +
                    " " + Session["BaseCurrency"].ToString() + "_CERPTransSubMaster " +
                     "where subgroupcode=(Select SubGroupCode from " + Session["BaseCurrency"].ToString() + "_CERPTransSubGroup " +
                     "where (ControlAccountCode = @VehNo))";

            SqlCommand cmdVehicleGroup = new SqlCommand(Vehicle_Group);
            cmdVehicleGroup.Parameters.AddWithValue("@VehNo", _VehNo);
            DataSet dsVehicleNo = _Conn.FetchData(cmdVehicleGroup);
            ddlVehicleNo.DataSource = dsVehicleNo;
            ddlVehicleNo.DataTextField = "substutionName";
            // The value of each item is the running cost per km, not a vehicle code, so two
            // vehicles with the same cost share a value.
            ddlVehicleNo.DataValueField = "VehRunningCostPerKm";
            ddlVehicleNo.DataBind();
            // Selecting index 0 throws when the vehicle list comes back empty.
            ddlVehicleNo.SelectedIndex = 0;
        }
    }

    protected void Page_LoadComplete(object sender, EventArgs e)
    {


    }

    /// <summary>
    /// Returns the next register number for the signed-in company and division; with no log book
    /// rows, max is null and the result is an empty string.
    /// </summary>
    public string GetSlno()
    {
        // Two requests reading this before either saves get the same number.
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
