#pragma warning disable 1591

public partial class Transport_studenthaltedit {
    /// <summary>
    /// ddlLRoute control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlLRoute;

    /// <summary>
    /// ddlRRoute control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlRRoute;
}
#pragma warning restore 1591
