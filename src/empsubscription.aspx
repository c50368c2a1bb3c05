<%@ Page Title="Staff Subscription" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="empsubscription.aspx.cs" Inherits="Transport_EmpSubscription" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _picked = [];
    function _routeId() { return parseInt($("#ddlRoutes").val()) || 0; }
    function _haltId() { return parseInt($("#ddlHalts").val()) || 0; }
    function getRoutes()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        var ret = Ajax.Mtd.getRoutes();
        if (ret.error == null && ret.value != null) $("#divRoutes").html(ret.value);
    }
    function getHalts()
    {
        var ret = Ajax.Mtd.getHalts(_routeId());
        if (ret.error == null && ret.value != null) { $("#divHalts").html(ret.value); getAmount(); }
    }
    function getAmount()
    {
        $("#txtAmount").val($("#ddlHalts option:selected").attr("title") || "");
        $("#spnAmount").text($("#txtAmount").val());
    }
    function getHaltSubscriptions()
    {
        var ret = Ajax.Mtd.getHaltSubscriptions(_routeId(), _haltId());
        if (ret.error == null && ret.value != null)
        {
            $("#divSubscriptions").html(ret.value);
            $("#btnNew").toggle(_newFlag && _haltId() > 0);
            $("#btnDel").toggle(_deleteFlag);
        }
    }
    function getDepartments()
    {
        var ret = Ajax.Mtd.getDepartments();
        if (ret.error == null && ret.value != null) $("#divDept").html(ret.value);
    }
    function getDesignations()
    {
        var ret = Ajax.Mtd.getDesignations();
        if (ret.error == null && ret.value != null) $("#divDesig").html(ret.value);
    }
    function checkItems(head)
    {
        $("#tblSubscriptions .itemStyle").prop("checked", head.checked);
        showDelete();
    }
    function showDelete()
    {
        $("#btnDel").prop("disabled", $("#tblSubscriptions .itemStyle:checked").length == 0);
        $("#chkHead").prop("checked", $("#tblSubscriptions .itemStyle:not(:checked)").length == 0);
    }
    function deleteEmpSubscription()
    {
        var ids = $("#tblSubscriptions .itemStyle:checked").map(function () { return this.value; }).get();
        if (ids.length == 0) return;
        if ($("#txtRemarks").is(":hidden")) { $("#lblRemarks, #txtRemarks").show(); $("#txtRemarks").focus(); return; }
        var remarks = $.trim($("#txtRemarks").val());
        if (remarks == "") { alert("Enter remarks"); $("#txtRemarks").focus(); return; }
        if (!confirm("Unsubscribe the selected employees?")) return;
        var ret = Ajax.Mtd.deleteEmployeeSubscriptions(ids.join(","), "" + _routeId(), "" + _haltId(), remarks);
        if (ret.error == null && ret.value == "S") { alert("Unsubscribed"); getHaltSubscriptions(); }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to unsubscribe: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _pick()
    {
        $("#tblUnSub_Employees input:checkbox:checked").each(function ()
        {
            var cells = $(this).closest("tr").children("td");
            _picked.push({ id: this.value, text: cells.eq(1).text() + " - " + cells.eq(2).text() });
        });
        $("#divPicked").html($.map(_picked, function (p) { return $("<i/>").text(p.text).html(); }).join("<br/>"));
    }
    function getEmployeesNotSubscribed()
    {
        _pick();
        var ret = Ajax.Mtd.getEmployeesNotSubScribedForTransport($("#ddlDept").val() || 0, $("#ddlDesig").val() || 0,
            $.map(_picked, function (p) { return p.id; }).join(","));
        if (ret.error == null && ret.value != null) $("#divEmployees").html(ret.value);
    }
    function showEmpPopup()
    {
        _picked = [];
        $("#txtDate").val("");
        $("#divEmployees").html("");
        getAmount();
        getEmployeesNotSubscribed();
        $("#divEmpPopup").show();
    }
    function _onSaveClick()
    {
        _pick();
        if (_picked.length == 0) { alert("Pick the employees"); return; }
        var amount = parseFloat($("#txtAmount").val());
        if (isNaN(amount)) { alert("Enter amount"); $("#txtAmount").focus(); return; }
        var ret = Ajax.Mtd.saveEmployeeSubscriptions(_routeId(), _haltId(), $.map(_picked, function (p) { return p.id; }), amount, $.trim($("#txtDate").val()));
        if (ret.error == null && ret.value == "S")
        {
            alert("Saved");
            $("#divEmpPopup").hide();
            getHaltSubscriptions();
        }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <asp:HiddenField ID="hdnType" runat="server" />
    <table cellpadding="2" width="60%">
        <tr><td>Route</td><td><div id="divRoutes"></div></td><td>Halt</td><td><div id="divHalts"></div></td><td>Amount</td><td><span id="spnAmount"></span></td></tr>
    </table>
    <div id="divSubscriptions"></div>
    <div id="divEmpPopup" class="divouter" style="display:none; width:70%; padding:6px">
        <table cellpadding="2">
            <tr><td>Department</td><td><div id="divDept"></div></td><td>Designation</td><td><div id="divDesig"></div></td>
                <td><input type="button" value="Add Picked" class="buttonStyle" onclick="getEmployeesNotSubscribed()" /></td></tr>
        </table>
        <div id="divEmployees" style="max-height:250px; overflow:auto"></div>
        <div><b>Picked:</b></div>
        <div id="divPicked"></div>
        <table cellpadding="2">
            <tr><td>Amount</td><td><input type="text" id="txtAmount" /></td><td>Date</td><td><input type="text" id="txtDate" class="datePicker" /></td></tr>
            <tr><td colspan="4" align="center"><input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divEmpPopup').hide()" /></td></tr>
        </table>
    </div>
</asp:Content>
