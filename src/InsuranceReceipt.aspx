<%@ Page Title="Insurance Receipt" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="InsuranceReceipt.aspx.cs" Inherits="Transport_InsuranceReceipt" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _ctlVehicle;
    function InslzControls()
    {
        _ctlVehicle = $("#<%=ddlVehicle.ClientID %>");
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        $("#divNew").hide();
    }
    function OnVehChange()
    {
        var vehId = _ctlVehicle.val();
        $("#divReceipts").html("");
        if (vehId == "0") { $("#divNew").hide(); return; }
        var ret = Ajax.Mtd.getReceipts(vehId);
        if (ret.error == null && ret.value != null)
            $("#divReceipts").html(ret.value);
        $("#divNew").toggle(_newFlag);
    }
    function SaveReceipt()
    {
        var vehId = _ctlVehicle.val();
        var no = $.trim($("#txtReceiptNo").val()), date = $("#txtReceiptDate").val(), amount = $.trim($("#txtAmount").val()).replace(/,/g, "");
        if (vehId == "0") { alert("Select vehicle"); return false; }
        if (no == "") { alert("Enter receipt number"); $("#txtReceiptNo").focus(); return false; }
        if (date == "") { alert("Select receipt date"); $("#txtReceiptDate").focus(); return false; }
        if (amount == "" || isNaN(amount) || parseInt(amount, 10) <= 0) { alert("Enter valid amount"); $("#txtAmount").focus(); return false; }
        var ret = Ajax.Mtd.saveReceipt(vehId, no, date, amount);
        if (ret.error == null && ret.value == "S")
        {
            alert("Saved");
            $("#divNew input[type=text]").val("");
            OnVehChange();
        }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else
            alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table cellpadding="2" cellspacing="0">
        <tr><td class="gvHeaderStyle">Vehicle</td><td><asp:DropDownList ID="ddlVehicle" runat="server"></asp:DropDownList></td></tr>
    </table>
    <div id="divNew" class="divouter">
        <table cellpadding="2">
            <tr><td>Receipt No</td><td><input type="text" id="txtReceiptNo" /></td>
                <td>Receipt Date</td><td><input type="text" id="txtReceiptDate" class="datePicker" /></td>
                <td>Amount</td><td><input type="text" id="txtAmount" style="text-align:right" /></td>
                <td><input type="button" value="Save" class="buttonStyle" onclick="SaveReceipt()" /></td></tr>
        </table>
    </div>
    <div id="divReceipts" class="gvStyle"></div>
</asp:Content>
