<%@ Page Title="Transport Students" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="routestudents.aspx.cs" Inherits="Transport_routestudents" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagName="WUCCourseBranch" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _ddlRoute, _ddlStartPoint, _ddlVehicle, _ddlHalt, _ddlDept;
    function _onBodyLoad()
    {
        _onWUCBodyLoad();
        _ddlRoute = $("#<%=ddlRoute.ClientID%>");
        _ddlStartPoint = $("#<%=ddlstartpoint.ClientID%>");
        _ddlVehicle = $("#<%=ddlVehicle.ClientID%>");
        _ddlHalt = $("#<%=ddlHalt.ClientID%>");
        _ddlDept = $("#<%=ddldept.ClientID%>");
    }
    function _showReport(ret)
    {
        if (ret.error == null && ret.value != null)
            $("#divReport").html(ret.value);
        else
            alert(ret.error ? ret.error.Message : "No data found");
    }
    function _onClassClick()
    {
        if (_wucCourseId() == 0) { alert("Select course"); return; }
        _showReport(Ajax.Mtd.ShowClassReport(_wucCourseId(), _wucBranchId(), _wucSemesterId()));
    }
    function _onRouteClick(searchby)
    {
        var ddl = searchby == "R" ? _ddlRoute : _ddlStartPoint;
        if (ddl.val() == "0") { alert("Select " + (searchby == "R" ? "route" : "start point")); return; }
        _showReport(Ajax.Mtd.ShowRouteReport(ddl.val(), ddl.find("option:selected").text(), searchby));
    }
    function _onVehicleClick()
    {
        if (_ddlVehicle.val() == "0") { alert("Select vehicle"); return; }
        _showReport(Ajax.Mtd.ShowVehicleReport(_ddlVehicle.val(), _ddlVehicle.find("option:selected").text()));
    }
    // The halt ids and names to report: the chosen halt, or every halt for -All- (0).
    function _onHaltClick()
    {
        var ids = [], names = [];
        _ddlHalt.find("option").each(function () {
            if (this.value != "0" && (_ddlHalt.val() == "0" || this.value == _ddlHalt.val())) { ids.push(this.value); names.push($(this).text()); }
        });
        _showReport(Ajax.Mtd.ShowHaltReport(_ddlHalt.val(), ids, names));
    }
    function _onStaffClick()
    {
        var ids = [], names = [];
        _ddlDept.find("option").each(function () {
            if (this.value != "0" && (_ddlDept.val() == "0" || this.value == _ddlDept.val())) { ids.push(this.value); names.push($(this).text()); }
        });
        _showReport(Ajax.Mtd.ShowTransportStaff(_ddlDept.val(), ids, names));
    }
    function _onCancelClick()
    {
        $("#divReport").html("");
    }
    </script>
    <table cellpadding="2">
        <tr><td colspan="2"><uc1:WUCCourseBranch ID="WUCCourseBranch1" runat="server" /></td>
            <td valign="bottom"><input type="button" value="Class Wise" class="buttonStyle" onclick="_onClassClick()" /></td></tr>
        <tr><td align="right">Route</td><td><asp:DropDownList ID="ddlRoute" runat="server"></asp:DropDownList></td>
            <td><input type="button" value="Route Wise" class="buttonStyle" onclick='_onRouteClick("R")' /></td></tr>
        <tr><td align="right">Start Point</td><td><asp:DropDownList ID="ddlstartpoint" runat="server"></asp:DropDownList></td>
            <td><input type="button" value="Start Point Wise" class="buttonStyle" onclick='_onRouteClick("S")' /></td></tr>
        <tr><td align="right">Vehicle</td><td><asp:DropDownList ID="ddlVehicle" runat="server"></asp:DropDownList></td>
            <td><input type="button" value="Vehicle Wise" class="buttonStyle" onclick="_onVehicleClick()" /></td></tr>
        <tr><td align="right">Halt</td><td><asp:DropDownList ID="ddlHalt" runat="server"></asp:DropDownList></td>
            <td><input type="button" value="Halt Wise" class="buttonStyle" onclick="_onHaltClick()" /></td></tr>
        <tr><td align="right">Department</td><td><asp:DropDownList ID="ddldept" runat="server"></asp:DropDownList></td>
            <td><input type="button" value="Staff List" class="buttonStyle" onclick="_onStaffClick()" /></td></tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
