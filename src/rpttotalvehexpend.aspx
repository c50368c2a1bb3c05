<%@ Page Title="Total Vehicle Expenditure" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="Transport_rpttotalvehexpend.cs" Inherits="Transport_rpttotalvehexpend" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onBodyLoad()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        $("#ddlMonth").val(new Date().getMonth() + 1);
        _onTypeChange();
    }
    function _onTypeChange()
    {
        var type = $("input[name=rbType]:checked").val();
        $("#trMonth").toggle(type == "M");
        $("#trPeriod").toggle(type == "P");
        $("#trYear").toggle(type != "P");
        $("#divReport").html("");
    }
    function _onShowClick()
    {
        var type = $("input[name=rbType]:checked").val(), year = $("#<%=ddlYear.ClientID %>").val();
        var value1 = $("#ddlMonth").val(), value2 = year;
        if (type == "P")
        {
            value1 = $("#txtFromDate").val(); value2 = $("#txtToDate").val();
            if (value1 == "" || value2 == "") { alert("Select the from and to dates"); return false; }
        }
        var ret = Ajax.Mtd.ShowExpendituresReport(value1, value2, type, $("#ddlMonth option:selected").text());
        if (ret.error == null && ret.value != null)
            $("#divReport").html(ret.value);
        else if (ret.error != null)
            alert(ret.error.Message);
    }
    </script>

    <table class="popupTable" cellpadding="2">
        <tr><td colspan="2" class="gvHeaderStyle">TOTAL VEHICLE EXPENDITURE</td></tr>
        <tr><td colspan="2">
            <label><input type="radio" name="rbType" value="M" checked="checked" onclick="_onTypeChange()" /> Month</label>
            <label><input type="radio" name="rbType" value="P" onclick="_onTypeChange()" /> Period</label>
            <label><input type="radio" name="rbType" value="Y" onclick="_onTypeChange()" /> Year</label></td></tr>
        <tr id="trMonth"><td>Month</td><td><select id="ddlMonth">
            <option value="1">January</option><option value="2">February</option><option value="3">March</option>
            <option value="4">April</option><option value="5">May</option><option value="6">June</option>
            <option value="7">July</option><option value="8">August</option><option value="9">September</option>
            <option value="10">October</option><option value="11">November</option><option value="12">December</option></select></td></tr>
        <tr id="trYear"><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server"></asp:DropDownList></td></tr>
        <tr id="trPeriod"><td>From</td><td><input type="text" id="txtFromDate" class="datePicker" /> To <input type="text" id="txtToDate" class="datePicker" /></td></tr>
        <tr><td colspan="2" align="center"><input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()" /></td></tr>
    </table>
    <br />
    <div id="divReport"></div>
</asp:Content>
