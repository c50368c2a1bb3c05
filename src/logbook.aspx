<%@ Page Title="Log Book" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="logbook.aspx.cs" Inherits="logbook" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _serialNo = 0;
    function _onBodyLoad()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true, onSelect: _showDayReadings });
        $("#txtDate").val($.datepicker.formatDate('dd/mm/yy', new Date()));
        $("#btnNew").toggle(_newFlag);
    }
    function _showDayReadings()
    {
        var vehId = $("#<%= ddlVehicleNo.ClientID %>").val();
        $("#divForm").hide();
        $("#divTrips").html("");
        if (vehId == "0" || $("#txtDate").val() == "") return;
        var ret = Ajax.Mtd.ShowDayReadings(vehId, $("#txtDate").val(), _editFlag, _deleteFlag);
        if (ret.error == null && ret.value != null)
            $("#divTrips").html(ret.value == "" ? "No trips on this date" : ret.value);
    }
    function _onNewClick()
    {
        _serialNo = 0;
        $("#divForm input[type=text]").val("");
        $("#divForm").show();
    }
    function _onEditClick(count, serialNo)
    {
        var cells = $("#tblDetails tr").eq(count).children();
        _serialNo = serialNo;
        $("#txtStartPlace").val(cells.eq(1).text()); $("#txtDestPlace").val(cells.eq(2).text());
        $("#txtStartReading").val(cells.eq(3).text()); $("#txtEndReading").val(cells.eq(4).text());
        $("#divForm").show();
    }
    function _onDeleteClick(serialNo)
    {
        if (!confirm("Delete this trip?")) return;
        var ret = Ajax.Mtd.DeleteLogBook(serialNo);
        if (ret.error == null && ret.value == "S") _showDayReadings();
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _onSaveClick()
    {
        var vehId = $("#<%= ddlVehicleNo.ClientID %>").val();
        var start = $.trim($("#txtStartReading").val()), end = $.trim($("#txtEndReading").val());
        if (vehId == "0" || $("#txtDate").val() == "") { alert("Select vehicle and date"); return false; }
        if (!/^\d+$/.test(start) || !/^\d+$/.test(end) || parseInt(end, 10) < parseInt(start, 10)) { alert("Enter valid start and end readings"); $("#txtStartReading").focus(); return false; }
        var ret = Ajax.Mtd.SaveLogBook(_serialNo, vehId, $("#txtDate").val(), start, end, $.trim($("#txtStartPlace").val()), $.trim($("#txtDestPlace").val()));
        if (ret.error == null && ret.value == "S")
        {
            alert("Saved");
            _showDayReadings();
        }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table cellpadding="2">
        <tr><td>Vehicle</td><td><asp:DropDownList ID="ddlVehicleNo" runat="server"></asp:DropDownList></td>
            <td>Date</td><td><input type="text" id="txtDate" class="datePicker" onchange="_showDayReadings()" /></td>
            <td><input type="button" id="btnNew" value=" New Trip " class="buttonStyle" onclick="_onNewClick()" /></td></tr>
    </table>
    <div id="divForm" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td>Start Place</td><td><input type="text" id="txtStartPlace" /></td><td>Destination</td><td><input type="text" id="txtDestPlace" /></td></tr>
            <tr><td>Start Reading</td><td><input type="text" id="txtStartReading" /></td><td>End Reading</td><td><input type="text" id="txtEndReading" /></td></tr>
            <tr><td colspan="4" align="center"><input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
    <div id="divTrips"></div>
</asp:Content>
