#pragma warning disable 1591

public partial class Transport_drivers {
    /// <summary>
    /// ddldept control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddldept;
}
#pragma warning restore 1591
