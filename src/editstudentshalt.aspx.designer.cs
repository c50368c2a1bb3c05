#pragma warning disable 1591

public partial class Transport_editstudentshalt {
    /// <summary>
    /// ddlRoute control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlRoute;

    /// <summary>
    /// CourseBranchSemester1 control.
    /// </summary>
    protected global::ASP.wuccoursebranch_ascx CourseBranchSemester1;
}
#pragma warning restore 1591
