#pragma warning disable 1591

public partial class Transport_VehicleFitness {
    /// <summary>
    /// ddlVehicleNo control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlVehicleNo;
}
#pragma warning restore 1591
