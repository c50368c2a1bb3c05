<%@ Page Title="Vehicle Fitness" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="VehicleFitness.aspx.cs" Inherits="Transport_VehicleFitness" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _serNo = 0;
    function InitilzControls()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        $("#btnNew").toggle(_newFlag);
    }
    function VehChange()
    {
        var vehId = $("#<%= ddlVehicleNo.ClientID %>").val();
        $("#divForm").hide();
        $("#divFitness").html("");
        if (vehId == "0") return;
        var ret = Ajax.Mtd.getVehDetByNo(vehId, _editFlag);
        if (ret.error == null && ret.value != null)
            $("#divFitness").html(ret.value == "" ? "No fitness certificates" : ret.value);
    }
    function OnNewClk()
    {
        _serNo = 0;
        $("#divForm input[type=text]").val("");
        $("#divForm").show();
    }
    function OnEditClk(e)
    {
        var cells = $(e).closest("tr").children();
        _serNo = cells.eq(0).text();
        $("#txtFCNo").val(cells.eq(1).text()); $("#txtFromDate").val(cells.eq(2).text());
        $("#txtToDate").val(cells.eq(3).text()); $("#txtAmount").val(cells.eq(4).text());
        $("#divForm").show();
    }
    function OnSaveClk()
    {
        var vehId = $("#<%= ddlVehicleNo.ClientID %>").val();
        var fcNo = $.trim($("#txtFCNo").val()), amount = $.trim($("#txtAmount").val());
        if (vehId == "0") { alert("Select vehicle"); return false; }
        if (fcNo == "") { alert("Enter FC number"); $("#txtFCNo").focus(); return false; }
        if ($("#txtFromDate").val() == "" || $("#txtToDate").val() == "") { alert("Select validity dates"); return false; }
        if (!/^\d+$/.test(amount)) { alert("Enter valid amount"); $("#txtAmount").focus(); return false; }
        var ret = Ajax.Mtd.savVehcleFitness(_serNo, vehId, fcNo, $("#txtFromDate").val(), $("#txtToDate").val(), amount);
        if (ret.error == null && ret.value == "S")
        {
            alert("Saved");
            VehChange();
        }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table cellpadding="2">
        <tr><td>Vehicle</td><td><asp:DropDownList ID="ddlVehicleNo" runat="server"></asp:DropDownList></td>
            <td><input type="button" id="btnNew" value=" New Certificate " class="buttonStyle" onclick="OnNewClk()" /></td></tr>
    </table>
    <div id="divForm" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td>FC No</td><td><input type="text" id="txtFCNo" /></td><td>Amount</td><td><input type="text" id="txtAmount" /></td></tr>
            <tr><td>Valid From</td><td><input type="text" id="txtFromDate" class="datePicker" /></td><td>Valid To</td><td><input type="text" id="txtToDate" class="datePicker" /></td></tr>
            <tr><td colspan="4" align="center"><input type="button" value="Save" class="buttonStyle" onclick="OnSaveClk()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
    <div id="divFitness"></div>
</asp:Content>
