#pragma warning disable 1591

public partial class Transport_premiumamount {
    
    /// <summary>
    /// ddlVehicle control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.DropDownList ddlVehicle;
}
#pragma warning restore 1591
