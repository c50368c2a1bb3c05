#pragma warning disable 1591

public partial class Transport_transportstrength {
    /// <summary>
    /// divReport control.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divReport;
}
#pragma warning restore 1591
