<%@ Page Title="Route And Halts" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="RouteAndHalts.aspx.cs" Inherits="RouteAndHalts" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _routeId = 0;
    function OnGetAllRoutes()
    {
        var ret = Ajax.Mtd.GetAllRoutes(_editFlag, _deleteFlag);
        if (ret.error == null && ret.value != null) $("#divRoutes").html(ret.value);
        $("#btnNew").toggle(_newFlag);
    }
    function AddHalt(name, amount, time, id)
    {
        $("#tblHaltRows").append("<tr><td><input type='text' class='halt' /></td><td><input type='text' class='amount' size='8' /></td>"
            + "<td><input type='text' class='time' size='10' /></td><td><input type='hidden' class='haltid' />"
            + "<span class='spanLink' onclick='$(this).closest(\"tr\").remove()'>Remove</span></td></tr>");
        var row = $("#tblHaltRows tr:last");
        row.find(".halt").val(name || ""); row.find(".amount").val(amount || ""); row.find(".time").val(time || ""); row.find(".haltid").val(id || "");
    }
    function NewRoute()
    {
        _routeId = 0;
        $("#divForm input[type=text]").val("");
        $("#<%=ddlVehicle.ClientID %>").val("0");
        $("#tblHaltRows tr:gt(0)").remove();
        AddHalt();
        $("#divForm").show();
    }
    function EditRoute(span)
    {
        var c = $(span).closest("tr")[0].cells;
        NewRoute();
        $("#tblHaltRows tr:gt(0)").remove();
        _routeId = $(c[0]).text();
        $("#txtRouteNo").val($(c[1]).text());
        $("#<%=ddlVehicle.ClientID %> option").filter(function () { return $(this).text() == $(c[2]).text(); }).prop("selected", true);
        $("#txtStartPoint").val($(c[3]).text()); $("#txtDriver").val($(c[4]).text()); $("#txtMobile").val($(c[5]).text());
        var ret = Ajax.Mtd.getRouteByNo(_routeId);
        if (ret.error == null && ret.value != null)
        {
            var l = ret.value.split("|"), names = l[0].split(","), amounts = l[1].split(","), times = l[2].split(","), ids = l[3].split(",");
            for (var i = 0; i < names.length - 1; i++) AddHalt(names[i], amounts[i], times[i], ids[i]);
        }
    }
    function DeleteRoute(span)
    {
        if (!confirm("Delete this route?")) return;
        var ret = Ajax.Mtd.delRoute($($(span).closest("tr")[0].cells[0]).text());
        if (ret.error == null && ret.value == "S") OnGetAllRoutes();
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    function SaveRoute()
    {
        var routeNo = $.trim($("#txtRouteNo").val());
        if (routeNo == "") { alert("Enter route no"); return; }
        var list = function (c) { return $("#tblHaltRows ." + c).map(function () { return $.trim(this.value).replace(/,/g, " ") + ","; }).get().join(""); };
        var ret = Ajax.Mtd.InstUpdtRoute(_routeId, routeNo, $("#<%=ddlVehicle.ClientID %>").val(), $.trim($("#txtStartPoint").val()),
            list("halt"), list("amount"), list("time"), $.trim($("#txtDriver").val()), $.trim($("#txtMobile").val()), list("haltid"));
        if (ret.error == null && ret.value == "S") { $("#divForm").hide(); OnGetAllRoutes(); }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <input type="button" id="btnNew" value="New Route" class="newbuttonStyle" onclick="NewRoute()" />
    <div id="divForm" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td>Route No</td><td><input type="text" id="txtRouteNo" /></td><td>Vehicle</td><td><asp:DropDownList ID="ddlVehicle" runat="server"></asp:DropDownList></td></tr>
            <tr><td>Start Point</td><td><input type="text" id="txtStartPoint" /></td><td>Driver</td><td><input type="text" id="txtDriver" /></td></tr>
            <tr><td></td><td></td><td>Mobile No</td><td><input type="text" id="txtMobile" /></td></tr>
        </table>
        <table cellpadding="2" id="tblHaltRows">
            <tr class="gvHeaderStyle"><td>Halt</td><td>Amount</td><td>Time</td><td></td></tr>
        </table>
        <input type="button" value="Add Halt" class="smallButton" onclick="AddHalt()" />
        <input type="button" value="Save" class="buttonStyle" onclick="SaveRoute()" />
        <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" />
    </div>
    <div id="divRoutes"></div>
</asp:Content>
