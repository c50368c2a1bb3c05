<%@ Page Title="Vehicle Insurance" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="VehicleInsurance.aspx.cs" Inherits="Transport_VehicleInsurance" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _ctlVehicle;
    var _fields = ["#txtPolicyNo", "#txtPolicyName", "#txtCompany", "#txtPremium", "#txtMatureAmt", "#ddlTerm", "#txtConditions", "#txtBenefits",
        "#txtFromDate", "#txtToDate", "#txtInsrCode", "#txtInsrName", "#txtTotalPremium", "#txtTotalValue", "#txtCertNo"];
    var _columns = ["policyno", "policyname", "companyname", "premiumamount", "maturityamount", "maturityterm", "conditions", "benefits",
        "fromdate", "todate", "insurercode", "insurername", "totalpremium", "totalvehiclevalue", "certificateno"];
    function InslzControls()
    {
        _ctlVehicle = $("#<%=ddlVehicle.ClientID %>");
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        $("#divForm").hide();
    }
    function VehChange()
    {
        var vehId = _ctlVehicle.val();
        $.each(_fields, function (i, f) { $(f).val(f == "#ddlTerm" ? "Y" : ""); });
        if (vehId == "0") { $("#divForm").hide(); return; }
        var ret = Ajax.Mtd.getInsurenceDets(vehId);
        if (ret.error == null && ret.value != null)
        {
            if (ret.value.length > 0)
                $.each(_fields, function (i, f) { $(f).val(ret.value[0][_columns[i]]); });
            $("#divForm").show();
        }
    }
    function _num(id)
    {
        var v = $.trim($(id).val()).replace(/,/g, "");
        return v == "" ? "0" : v;
    }
    function SaveInsurance()
    {
        var vehId = _ctlVehicle.val();
        if (vehId == "0") { alert("Select vehicle"); return false; }
        if ($.trim($("#txtPolicyNo").val()) == "") { alert("Enter policy number"); $("#txtPolicyNo").focus(); return false; }
        if ($("#txtFromDate").val() == "" || $("#txtToDate").val() == "") { alert("Select policy period"); $("#txtFromDate").focus(); return false; }
        var nums = ["#txtPremium", "#txtMatureAmt", "#txtTotalPremium", "#txtTotalValue"];
        for (var i = 0; i < nums.length; i++)
            if (isNaN(_num(nums[i]))) { alert("Enter a valid amount"); $(nums[i]).focus(); return false; }
        var ret = Ajax.Mtd.saveVehInsurence(vehId, $.trim($("#txtPolicyNo").val()), $("#txtPolicyName").val(), $("#txtCompany").val(),
            _num("#txtPremium"), _num("#txtMatureAmt"), $("#ddlTerm").val(), $("#txtConditions").val(), $("#txtBenefits").val(),
            $("#txtFromDate").val(), $("#txtToDate").val(), $("#txtInsrCode").val(), $("#txtInsrName").val(),
            _num("#txtTotalPremium"), _num("#txtTotalValue"), $("#txtCertNo").val());
        if (ret.error == null && ret.value == "S")
            alert("Saved");
        else
            alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table cellpadding="2" cellspacing="0">
        <tr><td class="gvHeaderStyle">Vehicle</td><td><asp:DropDownList ID="ddlVehicle" runat="server"></asp:DropDownList></td></tr>
    </table>
    <div id="divForm" class="divouter">
        <table cellpadding="2">
            <tr><td>Policy No</td><td><input type="text" id="txtPolicyNo" /></td><td>Policy Name</td><td><input type="text" id="txtPolicyName" /></td></tr>
            <tr><td>Company</td><td><input type="text" id="txtCompany" /></td><td>Premium Amount</td><td><input type="text" id="txtPremium" style="text-align:right" /></td></tr>
            <tr><td>Maturity Amount</td><td><input type="text" id="txtMatureAmt" style="text-align:right" /></td>
                <td>Premium Term</td><td><select id="ddlTerm"><option value="M">Monthly</option><option value="Q">Quarterly</option>
                    <option value="H">Half-Yearly</option><option value="Y">Yearly</option></select></td></tr>
            <tr><td>Policy From</td><td><input type="text" id="txtFromDate" class="datePicker" /></td><td>Policy To</td><td><input type="text" id="txtToDate" class="datePicker" /></td></tr>
            <tr><td>Insurer Code</td><td><input type="text" id="txtInsrCode" /></td><td>Insurer Name</td><td><input type="text" id="txtInsrName" /></td></tr>
            <tr><td>Total Premium</td><td><input type="text" id="txtTotalPremium" style="text-align:right" /></td><td>Total Vehicle Value</td><td><input type="text" id="txtTotalValue" style="text-align:right" /></td></tr>
            <tr><td>Certificate No</td><td><input type="text" id="txtCertNo" /></td><td></td><td></td></tr>
            <tr><td>Conditions</td><td colspan="3"><textarea id="txtConditions" rows="2" cols="60"></textarea></td></tr>
            <tr><td>Benefits</td><td colspan="3"><textarea id="txtBenefits" rows="2" cols="60"></textarea></td></tr>
            <tr><td colspan="4" align="center"><input type="button" value="Save" class="buttonStyle" onclick="SaveInsurance()" /></td></tr>
        </table>
    </div>
</asp:Content>
