<%@ Page Title="De-Registered Students" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="DeRegisteredStudents.aspx.cs" Inherits="Transport_DeRegisteredStudents" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    $(function () { $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true }); });
    function _onShowClick()
    {
        var fromDate = $("#txtFromDate").val(), toDate = $("#txtToDate").val();
        if (fromDate == "" || toDate == "") { alert("Select the dates"); return false; }
        var ret = Ajax.Mtd.ShowReport(fromDate, toDate);
        if (ret.error == null && ret.value != null)
            $("#divReport").html(ret.value);
    }
    </script>

    <table cellpadding="2">
        <tr><td align="right">From</td><td><input type="text" id="txtFromDate" class="datePicker" /></td>
            <td align="right">To</td><td><input type="text" id="txtToDate" class="datePicker" /></td>
            <td><input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()" /></td></tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
