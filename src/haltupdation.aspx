<%@ Page Title="Halt Updation" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="haltupdation.aspx.cs" Inherits="Transport_haltupdation" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onBodyLoad()
    {
        _fillHalts($("#<%=ddlFromRoute.ClientID %>")[0], 'F');
        _fillHalts($("#<%=ddlToRoute.ClientID %>")[0], 'T');
    }
    function _fillHalts(ddl, haltType)
    {
        var ret = Ajax.Mtd.FillHalts(ddl.value, haltType);
        if (ret.error == null && ret.value != null) $("#divHalts_" + haltType).html(ret.value);
    }
    // Moves the chosen halt of one list into the other.
    function _onMoveClick(from, to)
    {
        $("#ddlHalt_" + from + " option:selected").appendTo("#ddlHalt_" + to);
    }
    function _onSaveClick()
    {
        var fromId = $("#<%=ddlFromRoute.ClientID %>").val(), toId = $("#<%=ddlToRoute.ClientID %>").val();
        if (fromId == "0" || toId == "0" || fromId == toId) { alert("Select two different routes"); return; }
        var ids = function (t) { return $("#ddlHalt_" + t + " option").map(function () { return this.value; }).get(); };
        var ret = Ajax.Mtd.HaltRouteUpdate(toId, ids('T'));
        if (ret.error == null && ret.value == "S") ret = Ajax.Mtd.HaltRouteUpdate(fromId, ids('F'));
        if (ret.error == null && ret.value == "S") { alert("Saved"); _onBodyLoad(); }
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table width="80%" cellpadding="2">
        <tr><td width="45%">From Route <asp:DropDownList ID="ddlFromRoute" runat="server"></asp:DropDownList></td><td></td>
            <td width="45%">To Route <asp:DropDownList ID="ddlToRoute" runat="server"></asp:DropDownList></td></tr>
        <tr valign="middle"><td><div id="divHalts_F"></div></td>
            <td align="center"><input type="button" value=" &gt; " class="buttonStyle" onclick="_onMoveClick('F','T')" /><br />
                <input type="button" value=" &lt; " class="buttonStyle" onclick="_onMoveClick('T','F')" /></td>
            <td><div id="divHalts_T"></div></td></tr>
        <tr><td colspan="3" align="center"><input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" /></td></tr>
    </table>
</asp:Content>
