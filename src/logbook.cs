public partial class logbook : System.Web.UI.Page {
    /// <summary>
    /// Page_Load sets this field, but each Ajax method creates its own instance before use rather
    /// than depending on Page_Load having run on that page object.
    /// </summary>
    private NsCAPDAL.CAPStoresDAL dal;
    protected System.Web.UI.WebControls.DropDownList ddlVehicleNo;
    protected void Page_Load(object sender, System.EventArgs e) {
        // Sends the user to the error page when the user type, company or division session value
        // is missing, or when Options is "5". The return keeps the rest of the load from running.
        if (Session["UserType"] == null || Session["Compcode"] == null || Session["Divcode"] == null || (string)(Session["Options"]) == "5") {
            Response.Redirect("~/ErrorPage.aspx?nolink=0");
            return;
        }

        this.dal = new NsCAPDAL.CAPStoresDAL();
        // Registration comes after the session check, so redirected requests never register the
        // Ajax methods.
        Ajax.Utility.RegisterTypeForAjax(typeof(logbook));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack) {
            this.ddlVehicleNo.DataValueField = "VehicleId";
            this.ddlVehicleNo.DataTextField = "RegistrationNumber";
            this.ddlVehicleNo.DataSource = this.dal.GetVehiclesList();
            this.ddlVehicleNo.DataBind();
            // The "Select" entry with value "0" is inserted after DataBind so that binding does
            // not remove it.
            this.ddlVehicleNo.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Select", "0"));
            // Changing the vehicle calls the client function that requests that vehicle's trips
            // for the day.
            this.ddlVehicleNo.Attributes.Add("onchange", "_showDayReadings()");
            System.Web.UI.HtmlControls.HtmlGenericControl bodyControl = (System.Web.UI.HtmlControls.HtmlGenericControl)this.Master.FindControl("MasterBody");
            bodyControl.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
    [Ajax.AjaxMethod()]
    public string ShowDayReadings(int vehicleId, string travelDate, bool allowEdit, bool allowDelete) {
        System.Text.StringBuilder sbTrips = new System.Text.StringBuilder();
        this.dal = new NsCAPDAL.CAPStoresDAL();
        // Returns an empty string when the table is null or has no rows, so the client receives
        // nothing to render.
        System.Data.DataTable tblTrips = this.dal.GetMeterReadingByDate(vehicleId, travelDate);
        if (tblTrips != null && tblTrips.Rows.Count > 0) {
            sbTrips.Append("<table class='popupTable' cellspacing='1' cellpadding='2' id='tblDetails'>");
            sbTrips.Append("<tr align='left' class='gvHeaderStyle'><td>Sl.No</td><td>Start Place</td><td>Destination</td><td align='right'>Start.Reading</td><td align='right'>End Reading</td><td>Edit</td><td>Delete</td></tr>");
            // count is both the visible serial number and the row position passed to _onEditClick.
            // SerialNo is the record key used for editing and deleting.
            int count = 1;
            foreach (System.Data.DataRow oRow in tblTrips.Rows) {
                sbTrips.Append("<tr align='left'>");
                sbTrips.Append("<td>" + count + "</td>");
                sbTrips.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["StartPlace"].ToString()) + "</td>");
                sbTrips.Append("<td>" + System.Web.HttpUtility.HtmlEncode(oRow["DestinationPlace"].ToString()) + "</td>");
                sbTrips.Append("<td align='right'>" + System.Web.HttpUtility.HtmlEncode(oRow["StartReading"].ToString()) + "</td>");
                sbTrips.Append("<td align='right'>" + System.Web.HttpUtility.HtmlEncode(oRow["EndReading"].ToString()) + "</td>");
                // When editing or deleting is not allowed, an empty cell is written instead, so
                // every row keeps seven columns.
                if (allowEdit) {
                    sbTrips.Append("<td><span class='spanLink' onclick='_onEditClick(" + count + "," + oRow["SerialNo"].ToString() + ")'>Edit</span></td>");
                }
                else {
                    sbTrips.Append("<td></td>");
                }
                if (allowDelete) {
                    sbTrips.Append("<td><span class='spanLink' onclick='_onDeleteClick(" + oRow["SerialNo"].ToString() + ")'>Delete</span></td>");
                }
                else {
                    sbTrips.Append("<td></td>");
                }
                sbTrips.Append("</tr>");
                count = count + 1;
            }
            sbTrips.Append("</table>");
        }
        return sbTrips.ToString();
    }
    [Ajax.AjaxMethod()]
    public string SaveLogBook(int serNo, int VehId, string TravelDate, int startReading, int endReading, string startPlace, string destPlace) {
        // Returns "SE" without touching data when there is no user in the session; otherwise the
        // data layer's result string is passed straight back.
        if (Session["UserId"] == null) return "SE";
        this.dal = new NsCAPDAL.CAPStoresDAL();
        // The travel date is run through General.DateConversion before it reaches the data layer;
        // the other arguments pass through unchanged.
        return this.dal.InsertUpdateLogBook(serNo, VehId, General.DateConversion(TravelDate), startReading, endReading, startPlace, destPlace);
    }
    [Ajax.AjaxMethod()]
    public string DeleteLogBook(int serialNo) {
        // Applies the same "SE" session check as saving before any delete is attempted.
        if (Session["UserId"] == null) return "SE";
        this.dal = new NsCAPDAL.CAPStoresDAL();
        return this.dal.DeleteLogBook(serialNo);
    }
}
