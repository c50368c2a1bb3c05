#pragma warning disable 1591

public partial class Transport_rptexpenditurereport {
    
    /// <summary>
    /// litReport control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Literal litReport;
}
#pragma warning restore 1591
