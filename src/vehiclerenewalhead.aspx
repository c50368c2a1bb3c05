<%@ Page Title="Renewal Heads" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="vehiclerenewalhead.aspx.cs" Inherits="Transport_vehiclerenewalhead" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _headId = 0;
    function LoadHeads()
    {
        $("#divForm").hide();
        var ret = Ajax.Mtd.LoadVehicleRenewalHeads();
        if (ret.error == null && ret.value != null)
            $("#divHeads").html(ret.value);
    }
    $(LoadHeads);
    function onNewHeadClick()
    {
        _headId = 0;
        $("#txtHeadName").val("");
        $("#divForm").show();
        $("#txtHeadName").focus();
    }
    function onEditHeadClick(e)
    {
        var row = $(e).closest("tr");
        _headId = row.attr("name");
        $("#txtHeadName").val(row.attr("title"));
        $("#divForm").show();
    }
    function onDeleteHeadClick(headId)
    {
        if (!confirm("Delete this renewal head?")) return;
        var ret = Ajax.Mtd.RemoveRenewalHead(headId);
        if (ret.error == null && ret.value == "S") LoadHeads();
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    function onSaveHeadClick()
    {
        var name = $.trim($("#txtHeadName").val());
        if (name == "") { alert("Enter head name"); $("#txtHeadName").focus(); return false; }
        var ret = Ajax.Mtd.SaveHeadName(_headId, name);
        if (ret.error == null && ret.value == "S") LoadHeads();
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <div id="divHeads"></div>
    <div id="divForm" class="divouter" style="display:none; width:400px">
        <table cellpadding="2">
            <tr><td>Head Name</td><td><input type="text" id="txtHeadName" maxlength="100" /></td></tr>
            <tr><td colspan="2" align="center"><input type="button" value="Save" class="buttonStyle" onclick="onSaveHeadClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
</asp:Content>
