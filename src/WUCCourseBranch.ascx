<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCCourseBranch.ascx.cs" Inherits="ASP.wuccoursebranch_ascx" ClassName="WUCCourseBranchControl" %>
<table class="wucTable" cellpadding="2" cellspacing="0">
    <tr>
        <td align="right">Course&nbsp;:</td>
        <td align="left"><select id="ddlCourse" name="ddlCourse"><%= CourseOptions %></select></td>
    </tr>
    <tr>
        <td align="right">Branch&nbsp;:</td>
        <td align="left"><select id="ddlBranch" name="ddlBranch"><%= BranchOptions %></select></td>
    </tr>
    <tr>
        <td align="right">Semester&nbsp;:</td>
        <td align="left"><select id="ddlSemester" name="ddlSemester"><%= SemesterOptions %></select></td>
    </tr>
    <tr>
        <td align="right">Section&nbsp;:</td>
        <td align="left"><select id="ddlSection" name="ddlSection"><%= SectionOptions %></select></td>
    </tr>
</table>
<script language="javascript" type="text/javascript">
// Every branch and semester option as sent by the server; the lists show the chosen course's.
var _wucBranches = null, _wucSemesters = null;
function _onWUCBodyLoad()
{
    if (_wucBranches != null)
        return;
    _wucBranches = $("#ddlBranch option[data-course]").clone();
    _wucSemesters = $("#ddlSemester option[data-course]").clone();
    $("#ddlCourse").on("change", _wucOnCourseChange);
    _wucOnCourseChange();
}
function _wucOnCourseChange()
{
    var courseId = _wucCourseId();
    var hasBranches = $("#ddlCourse option:selected").attr("data-branches") == "1";
    if (courseId == 0 || hasBranches)
        _wucFill($("#ddlBranch"), _wucBranches, courseId, "-Select-");
    else
        _wucFill($("#ddlBranch"), null, courseId, "-");
    _wucFill($("#ddlSemester"), _wucSemesters, courseId, "-Select-");
}
function _wucFill(ddl, store, courseId, firstText)
{
    var old = ddl.val();
    ddl.empty().append($("<option value='0'></option>").text(firstText));
    if (store != null)
        store.filter(function () { return $(this).attr("data-course") == courseId; }).clone().appendTo(ddl);
    ddl.val(old);
    if (ddl.val() == null)
        ddl.val("0");
}
function _wucId(id)
{
    return parseInt($(id).val(), 10) || 0;
}
function _wucCourseId() { return _wucId("#ddlCourse"); }
function _wucBranchId() { return _wucId("#ddlBranch"); }
function _wucSemesterId() { return _wucId("#ddlSemester"); }
function _wucSectionId() { return _wucId("#ddlSection"); }
$(function () { _onWUCBodyLoad(); });
</script>
