using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CERP;
public partial class Transport_VehicleFitness : System.Web.UI.Page
{
    string _vehicleNo;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserType"] == null || Session["Compcode"] == null || Session["Divcode"] == null || (string)(Session["Options"]) == "5")
        {
            Response.Redirect("~/ErrorPage.aspx?nolink=0");
            return;
        }

        if (!IsPostBack)
        {
            

            cSqlDB _Conn = new cSqlDB();

            // The vehicle list is filtered by the VehicleMaster control account in the same
            // statement, using the division twice through separate parameters.
            String Query = "select SubCode,IsNull(substutioncode,0) + '-' + substutionname as substutionname" +
                            " from " + Session["BaseCurrency"].ToString() + "_CERPTransSubMaster" +
                            " where (SubGroupCode =" +
                            " (Select SubGroupCode from " + Session["BaseCurrency"].ToString() + "_CERPTransSubGroup" +
                                    " where (ControlAccountCode in (Select ddlAcPosting from CERPTransACPostingMaster where ddlScreenName = 'VehicleMaster' and divcode =@DivCodeAc))" +
                                     "and (CompCode=@CompCode)" +
                                     "and (DivCode=@DivCode)))";

            SqlCommand cmdVehicle = new SqlCommand(Query);
            cmdVehicle.Parameters.AddWithValue("@DivCodeAc", Session["Divcode"].ToString());
            cmdVehicle.Parameters.AddWithValue("@CompCode", Session["CompCode"].ToString());
            cmdVehicle.Parameters.AddWithValue("@DivCode", Session["DivCode"].ToString());
            DataSet dsVehicleNo = _Conn.FetchData(cmdVehicle);
            ddlVehicleNo.DataSource = dsVehicleNo;
            // Value and text are both the display name, so the chosen vehicle is identified by its
            // "code-name" text.
            ddlVehicleNo.DataValueField = "substutionname";
            ddlVehicleNo.DataTextField = "substutionname";
            ddlVehicleNo.DataBind();

        }
    }

}
