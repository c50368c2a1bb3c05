<%@ Page Title="Student Halt Edit" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="studenthaltedit.aspx.cs" Inherits="Transport_studenthaltedit" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _routes = {};
    function _onBodyLoad()
    {
        _routes = { L: $("#<%=ddlLRoute.ClientID%>"), R: $("#<%=ddlRRoute.ClientID%>") };
    }
    function _fillHalts(side, ddl)
    {
        $("#divStudents" + side).html("");
        var ret = Ajax.Mtd.FillHaltsByRoute($(ddl).val(), side);
        if (ret.error == null && ret.value != null)
            $("#divHalt" + side).html(ret.value);
    }
    function _fillStudents(side, ddl)
    {
        var ret = Ajax.Mtd.ShowStudentsByRouteAndHalt(_routes[side].val(), $(ddl).val(), side);
        if (ret.error == null && ret.value != null)
        {
            var html = "<table class='popupTable' cellspacing='0' cellpadding='2' id='tblStudents" + side + "'><tr class='gvHeaderStyle'><td></td><td>Roll.No / Code</td><td>Name</td></tr>";
            $.each(ret.value.Table, function (i, v) {
                html += "<tr><td><input type='checkbox' value='" + $("<i/>").text(v.rollno).html() + "'/></td><td>" + $("<i/>").text(v.rollno).html() + "</td><td>" + $("<i/>").text(v.studentname).html() + "</td></tr>";
            });
            $.each(ret.value.Table1, function (i, v) {
                html += "<tr><td><input type='checkbox' value='" + $("<i/>").text(v.employeecode).html() + "'/></td><td>" + $("<i/>").text(v.employeecode).html() + "</td><td>" + $("<i/>").text(v.employeename).html() + " (Staff)</td></tr>";
            });
            $("#divStudents" + side).html(html + "</table>");
        }
    }
    function _onMoveClick(from, to)
    {
        var haltId = $("#ddlHalt" + to).val() || "0";
        if (haltId == "0") { alert("Select the halt to move to"); return false; }
        var rollNos = [];
        $("#tblStudents" + from + " input:checkbox:checked").each(function () { rollNos.push(this.value); });
        if (rollNos.length == 0) { alert("Select students"); return false; }
        var ret = Ajax.Mtd.UpdateStudentsHalt(rollNos.join(","), haltId, _routes[to].val());
        if (ret.error == null && ret.value == "S")
        {
            $.each(["L", "R"], function (i, s) { if ($("#ddlHalt" + s).length) _fillStudents(s, $("#ddlHalt" + s)[0]); });
        }
        else alert("Unable to move: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <table cellpadding="4" width="90%">
        <tr valign="top">
            <td width="45%"><asp:DropDownList ID="ddlLRoute" runat="server"></asp:DropDownList><div id="divHaltL"></div><div id="divStudentsL"></div></td>
            <td align="center"><input type="button" value=" &gt;&gt; " class="buttonStyle" onclick="_onMoveClick('L','R')" /><br />
                <input type="button" value=" &lt;&lt; " class="buttonStyle" onclick="_onMoveClick('R','L')" /></td>
            <td width="45%"><asp:DropDownList ID="ddlRRoute" runat="server"></asp:DropDownList><div id="divHaltR"></div><div id="divStudentsR"></div></td>
        </tr>
    </table>
</asp:Content>
