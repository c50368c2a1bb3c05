<%@ Page Title="Vehicle Log" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptlogbook.aspx.cs" Inherits="Transport_rptlogbook" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    $(function () {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
    });
    function _cell(v, right)
    {
        return "<td class='cellBorder'" + (right ? " align='right'" : "") + ">" + $("<i/>").text(v == null ? "" : v).html() + "</td>";
    }
    function _onShowClick()
    {
        var from = $.trim($("#txtFromDate").val()), to = $.trim($("#txtToDate").val()), type = $("#ddlReportType").val();
        if (from == "" || to == "") { alert("Enter the from and to dates"); return; }
        var ret = Ajax.Mtd.ShowVehicleLog($("#<%=ddlvehicle.ClientID%>").val(), from, to, type);
        if (ret.error != null || ret.value == null) { alert(ret.error ? ret.error.Message : "No data found"); return; }
        var rows = JSON.parse(ret.value);
        if (rows.length == 0) { $("#divReport").html("<span class='style24'>No data found</span>"); return; }
        var html = "<div id='tblReport' style='background-color:White'><div class='reportHeading'>VEHICLE LOG FROM " + from + " TO " + to + "</div>"
            + "<table width='95%' cellspacing='0' cellpadding='2'><tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td>"
            + (type == "D" ? "<td class='cellBorder'>Date</td><td class='cellBorder'>Vehicle</td><td class='cellBorder'>From</td><td class='cellBorder'>To</td>"
                : "<td class='cellBorder'>Vehicle</td><td class='cellBorder' align='right'>Trips</td>")
            + "<td class='cellBorder' align='right'>Start Reading</td><td class='cellBorder' align='right'>End Reading</td><td class='cellBorder' align='right'>Km</td></tr>";
        var total = 0;
        $.each(rows, function (i, v) {
            html += "<tr>" + _cell(i + 1) + (type == "D" ? _cell(v.traveldate) + _cell(v.vehicleno) + _cell(v.startplace) + _cell(v.destinationplace)
                : _cell(v.vehicleno) + _cell(v.trips, true)) + _cell(v.startreading, true) + _cell(v.endreading, true) + _cell(v.km, true) + "</tr>";
            total += v.km;
        });
        html += "<tr class='reportHeading2WithBackground'><td class='cellBorder' align='right' colspan='" + (type == "D" ? 7 : 5) + "'>Total Km</td>" + _cell(total, true) + "</tr>";
        $("#divReport").html(html + "</table></div><br/><input type='button' class='buttonStyle' value='Print' onclick='PrintPanel()' /> "
            + "<input type='button' class='buttonStyle' value='Close' onclick='$(\"#divReport\").html(\"\")' />");
    }
    </script>
    <table cellpadding="2">
        <tr><td>Vehicle</td><td><asp:DropDownList ID="ddlvehicle" runat="server"></asp:DropDownList></td>
            <td>Report</td><td><select id="ddlReportType"><option value="D">Trip wise</option><option value="S">Vehicle wise</option></select></td></tr>
        <tr><td>From</td><td><input type="text" id="txtFromDate" class="datePicker" /></td>
            <td>To</td><td><input type="text" id="txtToDate" class="datePicker" /></td></tr>
        <tr><td colspan="4" align="center"><input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()" /></td></tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
