<%@ Page Title="Students Halt" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="StudentsHalt.aspx.cs" Inherits="Transport_StudentsHalt" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagName="WUCCourseBranch" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onBodyLoad()
    {
        _onWUCBodyLoad();
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
    }
    function _onShowClick()
    {
        if (_wucCourseId() == 0 || _wucSemesterId() == 0) { alert("Select course and semester"); return false; }
        var ret = Ajax.Mtd.ShowStudents(_wucCourseId(), _wucBranchId(), _wucSemesterId());
        if (ret.error == null && ret.value != null)
            $("#divStudents").html(ret.value);
    }
    function _fillHalts(ddl)
    {
        $("#txtAmount").val("");
        var ret = Ajax.Mtd.FillHalts($(ddl).val());
        if (ret.error == null && ret.value != null)
            $("#divHalts").html(ret.value);
    }
    function _setAmount(ddl)
    {
        $("#txtAmount").val($(ddl).find("option:selected").attr("title") || "");
    }
    function _onSubmitClick()
    {
        var routeId = $("#<%=ddlRoutes.ClientID%>").val(), haltId = $("#ddlHalts").val() || "0";
        var date = $("#txtDate").val(), amount = $.trim($("#txtAmount").val());
        if (routeId == "0" || haltId == "0") { alert("Select route and halt"); return false; }
        if (amount == "" || isNaN(amount)) { alert("Enter valid amount"); $("#txtAmount").focus(); return false; }
        if (date == "") { alert("Select date"); $("#txtDate").focus(); return false; }
        var rollNos = [], amounts = [];
        $("#tblStudents tr:gt(0)").each(function () {
            if ($(this).find("input:checkbox").prop("checked")) { rollNos.push($(this.cells[1]).text()); amounts.push(amount); }
        });
        if (rollNos.length == 0) { alert("Select students"); return false; }
        var ret = Ajax.Mtd.SaveStudentdsHalt(routeId, haltId, date, rollNos, amounts);
        if (ret.error == null && ret.value == "S") { alert("Saved successfully"); _onCloseClick(); }
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _onCloseClick()
    {
        $("#divStudents").html("");
    }
    </script>

    <table cellpadding="2">
        <tr><td colspan="2"><uc1:WUCCourseBranch ID="WUCCourseBranch1" runat="server" /></td></tr>
        <tr><td align="right">Route</td><td><asp:DropDownList ID="ddlRoutes" runat="server"></asp:DropDownList></td></tr>
        <tr><td align="right">Halt</td><td><div id="divHalts"></div></td></tr>
        <tr><td align="right">Amount</td><td><input type="text" id="txtAmount" style="text-align:right" /></td></tr>
        <tr><td align="right">From</td><td><input type="text" id="txtDate" class="datePicker" /></td></tr>
        <tr><td></td><td><input type="button" value="Show Students" class="buttonStyle" onclick="_onShowClick()" /></td></tr>
    </table>
    <div id="divStudents"></div>
</asp:Content>
