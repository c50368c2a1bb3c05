#pragma warning disable 1591

public partial class Transport_rptlogbook {
    /// <summary>
    /// ddlvehicle control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlvehicle;
}
#pragma warning restore 1591
