/*
 * Backs a page for recording and listing vehicle expenditures, with server methods exposed to the
 * browser through the Ajax library. Page_Load first rejects requests whose session lacks the user
 * type, company or division code, or whose Options value is "5". On first load it binds the
 * vehicle and expenditure lists and reads a transport parameter that controls a client flag for
 * driver details. The Ajax methods save, list, delete and supply units. Saving needs a positive
 * session UserId, and listing returns an HTML table with Edit links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using Ajax;
using System.Web.SessionState;
using NsCAPDAL;
using CERP;

public partial class Trnsport_VehicleExpenditure : System.Web.UI.Page, IRequiresSessionState
{
    protected DropDownList ddlVehNo;
    protected DropDownList ddlType;
    protected DropDownList drpVehNoSearch;

    /// <summary>
    /// Shared data-access object, which FillUnits replaces with a fresh instance before use.
    /// </summary>
    CAPStoresDAL sdal = new CAPStoresDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing session value or an Options value of "5" sends the user to the error page, and
        // the return keeps the rest of the handler from running.
        if (Session["UserType"] == null || Session["Compcode"] == null || Session["Divcode"] == null || (string)(Session["Options"]) == "5")
        {
            Response.Redirect("~/ErrorPage.aspx?nolink=0");
            return;
        }

        // Placed after the session check, so redirected requests never register the Ajax type.
        Utility.RegisterTypeForAjax(typeof(Trnsport_VehicleExpenditure));

        if (!IsPostBack)
        {
            //Filling Vehicles
            ddlVehNo.DataTextField = "RegistrationNumber";
            ddlVehNo.DataValueField = "VehicleId";
            ddlVehNo.DataSource = sdal.GetVehiclesList();
            ddlVehNo.DataBind();
            // Each "0" placeholder is inserted at index 0 after DataBind, so 0 means nothing was
            // chosen in that list.
            ddlVehNo.Items.Insert(0, new ListItem("-Vehicle-", "0"));

            drpVehNoSearch.DataTextField = "RegistrationNumber";
            drpVehNoSearch.DataValueField = "VehicleId";
            // The search list is bound from a second GetVehiclesList call, independent of
            // ddlVehNo.
            drpVehNoSearch.DataSource = sdal.GetVehiclesList();
            drpVehNoSearch.DataBind();
            drpVehNoSearch.Items.Insert(0, new ListItem("-Vehicle-", "0"));
            //Filling Expenditure Entries
            ddlType.DataTextField = "ExpenditureName";
            ddlType.DataValueField = "ExpenditureId";
            ddlType.DataSource = sdal.GetExpenditureHeads(8);
            ddlType.DataBind();
            ddlType.Items.Insert(0, new ListItem("-Expenditure-", "0"));
            HtmlGenericControl hgcBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            hgcBody.Attributes.Add("onload", "VehicleExpendOnLoad()");

            string qry;
            // The table name is built from the session BaseCurrency prefix plus
            // _CERPTransParameters, while company and division go in as SQL parameters.
            cSqlDB dbqD = new cSqlDB();
            // Driver is turned into minus its absolute value and cast to two characters, so a
            // Driver of 0 gives "0" and 1 gives "-1".
            qry = "select cast(-abs(Driver) as char(2)) as sex from " + Session["BaseCurrency"].ToString() + "_CERPTransParameters" +
                    " where  CompCode=@CompCode  and DivCode=@DivCode";
            SqlCommand cmdParams = new SqlCommand(qry);
            cmdParams.Parameters.AddWithValue("@CompCode", Convert.ToString(Session["CompCode"]));
            cmdParams.Parameters.AddWithValue("@DivCode", Convert.ToString(Session["DivCode"]));
            DataSet ds = dbqD.FetchData(cmdParams);
            // When no parameter row exists for the company and division, the script is not
            // registered.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Only -1 triggers the script, which by the query holds when Driver is 1 or -1. A
                // Driver of 2 yields -2 and is not matched.
                if (Convert.ToInt16(ds.Tables[0].Rows[0]["sex"].ToString()) == -1)
                {
                    string script = "<script>_DrvDetailsFromMasters=false;</script>";
                    Page.RegisterClientScriptBlock("", script);
                }
            }
        }
    }


    /// <summary>
    /// ReadWrite session state lets the method read UserId from Session during the Ajax call.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string saveVehExpenditure(int Slno, int vehId, int expId, string billNo, string billDt, double Amt, string billBy, double misCharges, double Qty, string Units,string TranType,string remarks,string expHead)
    {
        string result;
        int userID = 0;
        // A missing or non-positive UserId returns "SE" without calling the data layer, while a
        // present value that is not numeric throws from Convert.ToInt32.
        if (Session["UserId"] != null)
        {
            userID = Convert.ToInt32(Session["UserId"]);
        }
        if (userID > 0)
        {
            // billDt is converted by General.DateConversion before the insert, and the data
            // layer's result string is returned unchanged.
            result = sdal.InsertVehicleExpenditure(Slno, vehId, expId, billNo, General.DateConversion(billDt),
                                                      Amt, billBy, misCharges, Qty, Units,TranType,remarks,expHead);
        }
        else
        {
            result = "SE";
        }
        return result;
    }

    [AjaxMethod]
    public string getExpenditureDetails(int VehId, string BillDt)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        try
        {
            string betweendates = "";
            // An empty BillDt is passed on as an empty string, not converted.
            if (BillDt != "")
            {
                betweendates = General.DateConversion(BillDt);
            }
            System.Data.DataTable dt = sdal.getVehicleExpenditure(VehId, betweendates);
            sb.Append("<table width='100%' id='tblexpenddetails' cellspacing='0' cellpadding='2' class='popupTable' >");
            sb.Append("<tr  class='gvHeaderStyle'>");
            sb.Append("<td  align='center'>S.No.</td>");
            // The hidden column carries SerialNo in each data row, beside the Edit link that
            // passes its own element to _onEditClick.
            sb.Append("<td  style='display:none;' align='center'>slno</td>");
            sb.Append("<td >Vehicle No</td>");
            sb.Append("<td>Expenditure </td>");
            sb.Append("<td align='left'>Bill No</td>");
            sb.Append("<td align='center'>Bill Date</td>");
            sb.Append("<td align='right'>Bill Amount</td>");
            sb.Append("<td align='right'>Billed By</td>");
            sb.Append("<td align='right'>Misc Charges</td>"); 
            sb.Append("<td align='center'>Quantity</td>");
            sb.Append("<td align='center'>&nbsp;</td>");
            sb.Append("</tr>");
            if (dt.Rows.Count > 0)
            {
                // sno numbers rows from 1 in display order, separate from the stored SerialNo.
                int sno = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    sb.Append("<tr class='reportData1'>");
                    sb.Append("<td  align='center'>" + sno + "</td>");
                    sb.Append("<td  style='display:none;' align='center'>" + dr["SerialNo"].ToString() + "</td>");
                    sb.Append("<td align='center' nowrap='nowrap'>" + HttpUtility.HtmlEncode(dr["VehicleNo"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["ExpenditureName"].ToString()) + "</td>");
                    sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["BillNumber"].ToString()) + "</td>");
                    sb.Append("<td align='center'>" + dr["BillDate"].ToString() + "</td>");
                    sb.Append("<td align='right'>" + dr["BillAmount"].ToString() + "</td>");
                    sb.Append("<td align='right' title='" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["BilledBy"].ToString()) + "</td>");
                    sb.Append("<td align='right'>" + dr["MiscCharges"].ToString() + "</td>");                   
                    sb.Append("<td align='center'>" + dr["Qty"].ToString() + " " + HttpUtility.HtmlEncode(dr["Units"].ToString()) + "</td>");
                    sb.Append("<td align='center'><span class='spanLink' onclick=\"_onEditClick(this)\">Edit</span></td>");
                    sb.Append("</tr>");
                    sno = sno + 1;
                }
            }
            else
            {
                // The no-results row has a single cell.
                sb.Append("<tr class='reportData1'>");
                sb.Append("<td height='30'>");
                sb.Append("Sorry! No results found.");
                sb.Append("</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
        }
        catch (Exception ex)
        {
            // The message is appended after whatever markup was already built, so a failure
            // partway through the loop returns a partial table followed by the text.
            sb.Append(ex.Message);
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string DeleteVehExpenditure(int slNo)
    {
        // Returns the data layer's result string unchanged.
        return sdal.DeleteVehicleExpenditure(slNo);
    }


    [AjaxMethod]
    public string FillUnits()
    {
        StringBuilder sb = new StringBuilder();
        // A new data-access instance replaces the shared field before the units are read.
        sdal = new CAPStoresDAL();
        DataTable dt = sdal.getUnits();
        sb.Append("<select id='ddlUnits'>");
        foreach (DataRow dr in dt.Rows)
        {
            // UnitName is both the option value and its text, so the selected value is the unit
            // name itself.
            sb.Append("<option value='" + dr["UnitName"].ToString() + "'>" + dr["UnitName"].ToString() + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
}
