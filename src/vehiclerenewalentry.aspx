<%@ Page Title="Renewal Entry" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="vehiclerenewalentry.aspx.cs" Inherits="Transport_vehiclerenewalentry" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    $(function () {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true, onSelect: calculateNextDate });
    });
    function selectedIds()
    {
        return [$("#<%= ddlvehicle.ClientID %>").val(), $("#<%= ddlhead.ClientID %>").val()];
    }
    function dueDate()
    {
        return $("#tblrenewals tr.gvHeaderStyle").attr("name") || "";
    }
    function showRenewalDetails()
    {
        var ids = selectedIds();
        $("#divForm").hide();
        $("#divrenewals").html("");
        if (ids[0] == "0" || ids[1] == "0") return;
        var ret = Ajax.Mtd.FillVehicleRenewalDetails(ids[0], ids[1], _deleteFlag);
        if (ret.error == null && ret.value != null)
            $("#divrenewals").html(ret.value);
    }
    function onNewRenewalClick()
    {
        $("#divForm input[type=text]").val("");
        $("#divForm").show();
    }
    function calculateNextDate()
    {
        var months = $.trim($("#txtMonths").val());
        if ($("#txtPaymentDate").val() == "" || !/^\d+$/.test(months)) { $("#txtNextDate").val(""); return; }
        var ret = Ajax.Mtd.CalculateNextRenewalDate($("#txtPaymentDate").val(), months, dueDate());
        if (ret.error == null && ret.value != null)
            $("#txtNextDate").val(ret.value);
    }
    function onSaveRenewalClick()
    {
        var ids = selectedIds(), payDate = $("#txtPaymentDate").val(), amount = $.trim($("#txtAmount").val());
        if (payDate == "") { alert("Select payment date"); return false; }
        if ($("#txtNextDate").val() == "") { alert("Enter number of months"); $("#txtMonths").focus(); return false; }
        if (!/^\d+(\.\d+)?$/.test(amount)) { alert("Enter valid amount"); $("#txtAmount").focus(); return false; }
        var last = $("#tblrenewals tr.gvHeaderStyle").next().children().eq(1).text();
        if (last != "")
        {
            var chk = Ajax.Mtd.CheckPaymentDateAndLastRenewalDate(payDate, last);
            if (chk.error != null || chk.value != "") { alert(chk.error ? chk.error.Message : chk.value); return false; }
        }
        var ret = Ajax.Mtd.SaveRenewalDetails(ids[0], ids[1], payDate, amount, $("#txtNextDate").val(), dueDate());
        if (ret.error == null && ret.value == "S")
        {
            alert("Saved");
            showRenewalDetails();
        }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    function onRenewalDeleteClick(e)
    {
        var row = $(e).closest("tr"), cells = row.children(), ids = selectedIds();
        if (!confirm("Delete this renewal?")) return;
        var ret = Ajax.Mtd.RemoveRenewal(ids[0], ids[1], row.attr("name"), cells.eq(1).text(), cells.eq(2).text(), cells.eq(3).text());
        if (ret.error == null && ret.value == "S") showRenewalDetails();
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label>
    <table cellpadding="2">
        <tr><td>Vehicle</td><td><asp:DropDownList ID="ddlvehicle" runat="server"></asp:DropDownList></td>
            <td>Renewal Head</td><td><asp:DropDownList ID="ddlhead" runat="server"></asp:DropDownList></td></tr>
    </table>
    <div id="divrenewals"></div>
    <div id="divForm" class="divouter" style="display:none; width:75%">
        <table cellpadding="2">
            <tr><td>Payment Date</td><td><input type="text" id="txtPaymentDate" class="datePicker" onchange="calculateNextDate()" /></td>
                <td>Months</td><td><input type="text" id="txtMonths" onchange="calculateNextDate()" /></td></tr>
            <tr><td>Amount</td><td><input type="text" id="txtAmount" /></td>
                <td>Next Renewal Date</td><td><input type="text" id="txtNextDate" readonly="readonly" /></td></tr>
            <tr><td colspan="4" align="center"><input type="button" value="Save" class="buttonStyle" onclick="onSaveRenewalClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
</asp:Content>
