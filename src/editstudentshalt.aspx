<%@ Page Title="Edit Students Halt" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="editstudentshalt.aspx.cs" Inherits="Transport_editstudentshalt" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagName="WUCCourseBranch" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onBodyLoad()
    {
        _onWUCBodyLoad();
        var ret = Ajax.Mtd.GetRoutes();
        if (ret.error == null && ret.value != null)
            $.each(ret.value, function (i, v) {
                var p = v.split("|");
                $("#ddlRouteList").append($("<option/>").val(p[0]).text(p[1]).attr("title", p[2] == "1" ? "Active" : "Inactive"));
            });
    }
    function _onShowClick()
    {
        if (_wucCourseId() == 0 || _wucSemesterId() == 0) { alert("Select course and semester"); return false; }
        var ret = Ajax.Mtd.ShowStudents(_wucCourseId(), _wucBranchId(), _wucSemesterId(), _wucSectionId());
        if (ret.error == null && ret.value != null)
            $("#divStudents").html(ret.value);
    }
    function _onAddClick()
    {
        var list = $("#txtRollNos").val() == "" ? [] : $("#txtRollNos").val().split(",");
        $("#tblStudents tr:gt(0)").each(function () {
            var rollNo = $(this.cells[2]).text();
            if ($(this).find("input:checkbox").prop("checked") && $.inArray(rollNo, list) < 0) list.push(rollNo);
        });
        $("#txtRollNos").val(list.join(","));
    }
    function _onCloseClick()
    {
        $("#divStudents").html("");
    }
    function _fillHalts(ddl)
    {
        var ret = Ajax.Mtd.FillHalts($(ddl).val());
        if (ret.error == null && ret.value != null)
            $("#divHalts").html(ret.value);
    }
    function _onUpdateClick()
    {
        var haltId = $("#ddlHalt").val();
        if (haltId == "0") { alert("Select halt"); return false; }
        if ($("#txtRollNos").val() == "") { alert("Add students"); return false; }
        var ret = Ajax.Mtd.UpdateStudentsHalt($("#txtRollNos").val(), haltId);
        if (ret.error == null && ret.value == "S") { alert("Updated successfully"); _onCancelClick(); }
        else alert("Unable to update: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _onCancelClick()
    {
        $("#divHalts").html("");
        $("#txtRollNos").val("");
        $("#<%=ddlRoute.ClientID%>").val("0");
    }
    function _showRouteStudents(ddl)
    {
        var ret = Ajax.Mtd.GetRouteStudents($(ddl).val());
        if (ret.error == null && ret.value != null)
            $("#divRouteStudents").html(ret.value);
    }
    </script>

    <table cellpadding="2">
        <tr><td colspan="2"><uc1:WUCCourseBranch ID="CourseBranchSemester1" runat="server" /></td></tr>
        <tr><td></td><td><input type="button" value="Show Students" class="buttonStyle" onclick="_onShowClick()" /></td></tr>
    </table>
    <div id="divStudents"></div>
    <table cellpadding="2">
        <tr><td align="right">Students</td><td><input type="text" id="txtRollNos" readonly="readonly" size="40" /></td></tr>
        <tr><td align="right">Move to Route</td><td><asp:DropDownList ID="ddlRoute" runat="server"></asp:DropDownList></td></tr>
        <tr><td align="right">Halt</td><td><div id="divHalts"></div></td></tr>
        <tr><td align="right">Route Students</td><td><select id="ddlRouteList" onchange="_showRouteStudents(this)"><option value="0">-Select Route-</option></select></td></tr>
    </table>
    <div id="divRouteStudents"></div>
</asp:Content>
