<%@ Page Title="Halts" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="halts.aspx.cs" Inherits="Transport_halts" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _haltId = 0;
    function _onBodyLoad()
    {
        var ret = Ajax.Mtd.ShowHaltNames(_newFlag, _editFlag, _deleteFlag);
        if (ret.error == null && ret.value != null) $("#divHalts").html(ret.value);
    }
    function _onNewClick()
    {
        _haltId = 0;
        $("#txtHalt, #txtAmount").val("");
        $("#divForm").show();
    }
    function _onEditClick(div)
    {
        var row = $(div).closest("tr");
        _haltId = row.attr("name");
        $("#txtHalt").val($(row[0].cells[1]).text());
        $("#txtAmount").val($(row[0].cells[2]).text());
        $("#divForm").show();
    }
    function _onDeleteClick(haltId)
    {
        if (!confirm("Delete this halt?")) return;
        var ret = Ajax.Mtd.DeleteHalt(haltId);
        if (ret.error == null && ret.value == "S") _onBodyLoad();
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _onSaveClick()
    {
        var name = $.trim($("#txtHalt").val());
        if (name == "") { alert("Enter halt name"); return; }
        var ret = Ajax.Mtd.SaveHaltName(_haltId, name, $("#txtAmount").val() || 0);
        if (ret.error == null && ret.value == "S") { $("#divForm").hide(); _onBodyLoad(); }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <div id="divForm" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td>Halt</td><td><input type="text" id="txtHalt" /></td><td>Amount</td><td><input type="text" id="txtAmount" /></td>
                <td><input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
    <div id="divHalts"></div>
</asp:Content>
