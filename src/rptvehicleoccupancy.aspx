<%@ Page Title="Vehicle Occupancy" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptvehicleoccupancy.aspx.cs" Inherits="Transport_rptvehicleoccupancy" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    $(function () {
        var ret = Ajax.Mtd.GetOccupancyList();
        if (ret.error == null && ret.value != null)
        {
            var html = "<div id='tblReport' style='background-color:White'><div class='reportHeading'>VEHICLE OCCUPANCY</div>"
                + "<table width='95%' cellspacing='0' cellpadding='2'><tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td class='cellBorder'>Vehicle</td>"
                + "<td class='cellBorder' align='right'>Capacity</td><td class='cellBorder' align='right'>Students</td><td class='cellBorder' align='right'>Staff</td>"
                + "<td class='cellBorder' align='right'>Occupied</td><td class='cellBorder' align='right'>Vacant</td></tr>";
            $.each(JSON.parse(ret.value), function (i, v) {
                var occupied = v.students + v.staff;
                html += "<tr><td class='cellBorder'>" + (i + 1) + "</td><td class='cellBorder'>" + $("<i/>").text(v.vehicleno).html() + "</td>"
                    + "<td class='cellBorder' align='right'>" + v.capacity + "</td><td class='cellBorder' align='right'>" + v.students + "</td>"
                    + "<td class='cellBorder' align='right'>" + v.staff + "</td><td class='cellBorder' align='right'>" + occupied + "</td>"
                    + "<td class='cellBorder' align='right'>" + (v.capacity - occupied) + "</td></tr>";
            });
            $("#divReport").html(html + "</table></div><br/><input type='button' class='buttonStyle' value='Print' onclick='PrintPanel()' />");
        }
        else alert(ret.error ? ret.error.Message : "No data found");
    });
    </script>
    <div id="divReport"></div>
</asp:Content>
