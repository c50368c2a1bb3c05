<%@ Page Title="Transport Subscription" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="subscription.aspx.cs" Inherits="subscription" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function EnblSubOrDesub()
    {
        var type = $("#<%=hdnType.ClientID%>").val() || "S";
        $("#divSub").toggle(type == "S");
        $("#divDesub").toggle(type == "D");
        $("#divFee").toggle(type == "F");
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        _fillHaltsAndRoutes();
    }
    function _fillHaltsAndRoutes()
    {
        var ret = Ajax.Mtd.FillHaltNames();
        if (ret.error == null && ret.value != null)
            $("#divHalts").html(ret.value);
        $("#divRoutes").html('<select id="ddlroute"><option value="0">-Route-</option></select>');
        $("#txtAmount").val("");
    }
    function getAmount(val)
    {
        $("#txtAmount").val(val == "0" ? "" : val.split("*")[1]);
    }
    function fillRoutes(ddl)
    {
        getAmount($(ddl).val());
        var ret = Ajax.Mtd.FillRoutes($(ddl).val().split("*")[0]);
        if (ret.error == null && ret.value != null)
        {
            $("#divRoutes").html(ret.value);
            $("#ddlroute").change(_onRouteChange);
        }
    }
    function _onRouteChange()
    {
        var haltId = $("#ddlHalts").val().split("*")[0];
        var ret = Ajax.Mtd.getHalts($("#ddlroute").val());
        if (ret.error == null && ret.value != null)
        {
            $("#divHalts").html(ret.value);
            $("#ddlHalts option").each(function () { if (this.value.split("*")[0] == haltId) $("#ddlHalts").val(this.value); });
            getAmount($("#ddlHalts").val());
        }
    }
    function _onSubscribe()
    {
        var rollNo = $.trim($("#txtRollNo").val()), halt = $("#ddlHalts").val() || "0", routeId = $("#ddlroute").val() || "0";
        var amount = $.trim($("#txtAmount").val()), date = $("#txtDate").val();
        if (rollNo == "") { alert("Enter roll number"); $("#txtRollNo").focus(); return false; }
        if (halt == "0" || routeId == "0") { alert("Select halt and route"); return false; }
        if (amount == "" || isNaN(amount)) { alert("Enter valid amount"); $("#txtAmount").focus(); return false; }
        if (date == "") { alert("Select date"); $("#txtDate").focus(); return false; }
        var ret = Ajax.Mtd.saveSubscription(rollNo, halt.split("*")[0], amount, date, $("#ddlTransType").val(), routeId);
        if (ret.error == null && ret.value == "S") { alert("Subscribed successfully"); $("#txtRollNo").val(""); _fillHaltsAndRoutes(); }
        else if (ret.error == null && ret.value == "SA") alert("Student has already subscribed");
        else alert("Unable to subscribe: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _showStudent()
    {
        var rollNo = $.trim($("#txtDRollNo").val());
        if (rollNo == "") return;
        var ret = Ajax.Mtd.ShowStudentDetails(rollNo, _editFlag);
        if (ret.error == null && ret.value != null)
            $("#divDetails").html(ret.value);
    }
    function _desubscribeStudent()
    {
        var refund = $.trim($("#txtRAmount").val() || "0"), date = $("#txtDesubDate").val();
        if (isNaN(refund)) { alert("Enter valid return amount"); $("#txtRAmount").focus(); return false; }
        if (date == "") { alert("Select date"); $("#txtDesubDate").focus(); return false; }
        var ret = Ajax.Mtd.TransportDeSubscription($.trim($("#txtDRollNo").val()), refund, date, $("#txtRemarks").val());
        if (ret.error == null && ret.value == "S") { alert("De-subscribed successfully"); _onCancel(); }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to de-subscribe: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _onCancel()
    {
        $("#divDetails").html("");
        $("#txtDRollNo").val("").focus();
    }
    function _onFeeDue()
    {
        var date = $("#txtDueDate").val();
        if (date == "") { alert("Select date"); $("#txtDueDate").focus(); return false; }
        var ret = Ajax.Mtd.FeeDueStd(date);
        if (ret.error == null && ret.value == "S") alert("Due date saved");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <asp:HiddenField ID="hdnType" runat="server" />
    <div id="divSub" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td colspan="2" class="subMainHead">TRANSPORT SUBSCRIPTION</td></tr>
            <tr><td align="right">Roll No</td><td><input type="text" id="txtRollNo" /></td></tr>
            <tr><td align="right">Halt</td><td><div id="divHalts"></div></td></tr>
            <tr><td align="right">Route</td><td><div id="divRoutes"><select id="ddlroute"><option value="0">-Route-</option></select></div></td></tr>
            <tr><td align="right">Amount</td><td><input type="text" id="txtAmount" style="text-align:right" /></td></tr>
            <tr><td align="right">From</td><td><input type="text" id="txtDate" class="datePicker" /></td></tr>
            <tr><td align="right">Type</td><td><select id="ddlTransType"><option value="B">Both ways</option><option value="P">Pick-up only</option><option value="D">Drop only</option></select></td></tr>
            <tr><td></td><td><input type="button" value="Subscribe" class="buttonStyle" onclick="_onSubscribe()" /></td></tr>
        </table>
    </div>
    <div id="divDesub" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td colspan="2" class="subMainHead">TRANSPORT DE-SUBSCRIPTION</td></tr>
            <tr><td align="right">Roll No</td><td><input type="text" id="txtDRollNo" onchange="_showStudent()" />
                <input type="button" value="Show" class="buttonStyle" onclick="_showStudent()" /></td></tr>
            <tr><td align="right">De-subscribe On</td><td><input type="text" id="txtDesubDate" class="datePicker" /></td></tr>
        </table>
        <div id="divDetails"></div>
    </div>
    <div id="divFee" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td colspan="2" class="subMainHead">TRANSPORT FEE DUE DATE</td></tr>
            <tr><td align="right">Due Date</td><td><input type="text" id="txtDueDate" class="datePicker" /></td></tr>
            <tr><td></td><td><input type="button" value="Save" class="buttonStyle" onclick="_onFeeDue()" /></td></tr>
        </table>
    </div>
</asp:Content>
