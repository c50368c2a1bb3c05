/*
 * Serves a vehicle-fitness screen: on first load it checks the session, fills the vehicle
 * drop-down and registers the page for Ajax calls. From the client script, getVehDetByNo returns
 * the fitness records of one vehicle as an HTML table, and savVehcleFitness passes one record's
 * fields to the data layer for saving.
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
using NsCAPDAL;
using System.Text;

public partial class Transport_VehicleFitness : System.Web.UI.Page
{
    /// <summary>
    /// Each method creates a new data-layer instance here before using it, so no call relies on a
    /// value left by an earlier request.
    /// </summary>
    CAPStoresDAL storeDal;
    string _vehicleNo;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The cast yields null when Options is absent, so a missing Options passes this check;
        // only a missing UserType, Compcode or Divcode, or Options equal to "5", leads to the
        // redirect.
        if (Session["UserType"] == null || Session["Compcode"] == null || Session["Divcode"] == null || (string)(Session["Options"]) == "5")
        {
            Response.Redirect("~/ErrorPage.aspx?nolink=0");
            return;
        }

        if (!IsPostBack)
        {
            storeDal = new CAPStoresDAL();
            ddlVehicleNo.DataTextField = "RegistrationNumber";
            ddlVehicleNo.DataValueField = "VehicleId";
            ddlVehicleNo.DataSource = storeDal.GetVehiclesList();
            ddlVehicleNo.DataBind();
            // The "Select" item with value "0" is inserted after DataBind, because binding
            // replaces the list's items.
            ddlVehicleNo.Items.Insert(0, new ListItem("Select", "0"));
            ddlVehicleNo.Attributes.Add("onchange", "VehChange();");
            // Registers this page type so that its AjaxMethod-marked methods can be called from
            // the page's script.
            Ajax.Utility.RegisterTypeForAjax(typeof(Transport_VehicleFitness));
            HtmlGenericControl divBody = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            divBody.Attributes.Add("onload", "InitilzControls()");
        }
    }


    [AjaxMethod]
    public string getVehDetByNo(int VehId, bool AllowEdit)
    {
        storeDal = new CAPStoresDAL();
        StringBuilder sb = new StringBuilder();
        DataTable dtblVehicleFitness = new DataTable();
        dtblVehicleFitness = storeDal.GetVehicleFitnessList(VehId);

        // With no fitness rows the builder stays empty, so the client receives an empty string
        // instead of a table.
        if (dtblVehicleFitness.Rows.Count > 0)
        {
            sb.Append("<center><table cellpadding='2' width='75%' class='popupTable' id='tblVehFitness' cellspacing='0'>");
            sb.Append("<tr align='left' class='gvHeaderStyle'>");
            sb.Append("<th>FCNo</th><th>Valid From</th><th>Valid To</th><th align='right'>Amount</th><th></th></tr>");
            for (int i = 0; i < dtblVehicleFitness.Rows.Count; i++)
            {
                // The first cell holds SerialNo but is hidden, so each row carries its serial
                // number without showing it.
                sb.Append("<tr align='left'><td style='display:none'>" + HttpUtility.HtmlEncode(dtblVehicleFitness.Rows[i]["SerialNo"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dtblVehicleFitness.Rows[i]["FCNo"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dtblVehicleFitness.Rows[i]["ValidFrom"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dtblVehicleFitness.Rows[i]["ValidTo"].ToString()) + "</td>");
                sb.Append("<td align='right'>" + HttpUtility.HtmlEncode(dtblVehicleFitness.Rows[i]["Amount"].ToString()) + "</td><td><span class='spanLink' onclick='OnEditClk(this)'"
                    + " style='display:" + (AllowEdit ? "block" : "none") + "'>Edit</span></td></tr>");
            }
            sb.Append("</table></center>");
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string savVehcleFitness(int serNo, int vehId, string FCNo, string fromDt, string toDt, int Amount)
    {
        // "SE" is returned when UserId is missing from session, before any data-layer call.
        if (Session["UserId"] == null) return "SE";
        storeDal = new CAPStoresDAL();
        return storeDal.InsertUpdateVehicleFitness(serNo, vehId, FCNo, General.DateConversion(fromDt), General.DateConversion(toDt), Amount);
    }
}
