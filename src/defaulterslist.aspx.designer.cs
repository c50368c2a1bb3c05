#pragma warning disable 1591

public partial class defaulterslist {
    /// <summary>
    /// ddlRoute control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlRoute;

    /// <summary>
    /// ddlVehicle control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlVehicle;
}
#pragma warning restore 1591
