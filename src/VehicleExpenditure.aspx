<%@ Page Title="Vehicle Expenditure" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="VehicleExpenditure.aspx.cs" Inherits="Trnsport_VehicleExpenditure" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _slNo = 0;
    // Page default; Page_Load registers _DrvDetailsFromMasters=false before this when the
    // parameters turn driver details from masters off.
    var _DrvDetailsFromMasters = window._DrvDetailsFromMasters !== false;
    function VehicleExpendOnLoad()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        var ret = Ajax.Mtd.FillUnits();
        if (ret.error == null && ret.value != null)
            $("#spnUnits").html(ret.value);
    }
    function _onSearchClick()
    {
        var vehId = $("#<%=drpVehNoSearch.ClientID %>").val();
        if (vehId == "0") { alert("Select vehicle"); return false; }
        var ret = Ajax.Mtd.getExpenditureDetails(vehId, $("#txtSearchDate").val());
        if (ret.error == null && ret.value != null)
            $("#divDetails").html(ret.value);
    }
    function _onClearClick()
    {
        _slNo = 0;
        $("#tblBill input[type=text]").val("");
        $("#<%=ddlType.ClientID %>").val("0");
        $("#btnDelete").hide();
    }
    function _selectByText(list, text)
    {
        list.find("option").filter(function () { return $(this).text() == text; }).prop("selected", true);
    }
    function _onEditClick(e)
    {
        var c = $(e).closest("tr").children();
        _slNo = c.eq(1).text();
        _selectByText($("#<%=ddlVehNo.ClientID %>"), c.eq(2).text());
        _selectByText($("#<%=ddlType.ClientID %>"), c.eq(3).text());
        $("#txtBillNo").val(c.eq(4).text()); $("#txtBillDate").val(c.eq(5).text()); $("#txtAmount").val(c.eq(6).text());
        $("#txtBilledBy").val(c.eq(7).text()); $("#txtRemarks").val(c.eq(7).attr("title")); $("#txtMisc").val(c.eq(8).text());
        var qty = c.eq(9).text().split(" ");
        $("#txtQty").val(qty[0]); $("#ddlUnits").val(qty[1]);
        $("#btnDelete").show();
    }
    function _onSaveClick()
    {
        var vehId = $("#<%=ddlVehNo.ClientID %>").val(), expId = $("#<%=ddlType.ClientID %>").val();
        if (vehId == "0") { alert("Select vehicle"); return false; }
        if (expId == "0") { alert("Select expenditure"); return false; }
        if ($("#txtBillDate").val() == "") { alert("Select bill date"); return false; }
        if ($.trim($("#txtAmount").val()) == "") { alert("Enter bill amount"); $("#txtAmount").focus(); return false; }
        var ret = Ajax.Mtd.saveVehExpenditure(_slNo, vehId, expId, $.trim($("#txtBillNo").val()), $("#txtBillDate").val(), $("#txtAmount").val(),
            $.trim($("#txtBilledBy").val()), $("#txtMisc").val(), $("#txtQty").val(), $("#ddlUnits").val(), $("#ddlTranType").val(),
            $.trim($("#txtRemarks").val()), $("#<%=ddlType.ClientID %> option:selected").text());
        if (ret.error == null && ret.value == "S")
        {
            alert("Saved");
            _onClearClick();
            $("#<%=drpVehNoSearch.ClientID %>").val(vehId);
            _onSearchClick();
        }
        else if (ret.value == "SE")
            window.location = "ErrorPage.aspx";
        else
            alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _onDeleteClick()
    {
        if (!confirm("Delete this bill?")) return false;
        var ret = Ajax.Mtd.DeleteVehExpenditure(_slNo);
        if (ret.error == null && ret.value == "S")
        {
            _onClearClick();
            _onSearchClick();
        }
        else
            alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table id="tblBill" class="popupTable" cellpadding="2">
        <tr><td colspan="4" class="gvHeaderStyle">VEHICLE EXPENDITURE</td></tr>
        <tr><td>Vehicle</td><td><asp:DropDownList ID="ddlVehNo" runat="server"></asp:DropDownList></td>
            <td>Expenditure</td><td><asp:DropDownList ID="ddlType" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Bill No</td><td><input type="text" id="txtBillNo" /></td>
            <td>Bill Date</td><td><input type="text" id="txtBillDate" class="datePicker" /></td></tr>
        <tr><td>Bill Amount</td><td><input type="text" id="txtAmount" /></td>
            <td>Billed By</td><td><input type="text" id="txtBilledBy" /></td></tr>
        <tr><td>Misc Charges</td><td><input type="text" id="txtMisc" /></td>
            <td>Quantity</td><td><input type="text" id="txtQty" style="width: 60px" /> <span id="spnUnits"></span></td></tr>
        <tr><td>Type</td><td><select id="ddlTranType"><option>Cash</option><option>Credit</option></select></td>
            <td>Remarks</td><td><input type="text" id="txtRemarks" /></td></tr>
        <tr><td colspan="4" align="center">
            <input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
            <input type="button" id="btnDelete" value="Delete" class="buttonStyle" style="display: none" onclick="_onDeleteClick()" />
            <input type="button" value="Clear" class="buttonStyle" onclick="_onClearClick()" /></td></tr>
    </table>
    <br />
    Vehicle <asp:DropDownList ID="drpVehNoSearch" runat="server"></asp:DropDownList>
    Bill Date <input type="text" id="txtSearchDate" class="datePicker" />
    <input type="button" value="Show" class="buttonStyle" onclick="_onSearchClick()" />
    <div id="divDetails"></div>
</asp:Content>
