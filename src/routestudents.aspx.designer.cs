#pragma warning disable 1591

public partial class Transport_routestudents {
    /// <summary>
    /// ddlRoute control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlRoute;

    /// <summary>
    /// ddlstartpoint control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlstartpoint;

    /// <summary>
    /// ddlVehicle control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlVehicle;

    /// <summary>
    /// ddlHalt control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlHalt;

    /// <summary>
    /// ddldept control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddldept;
}
#pragma warning restore 1591
