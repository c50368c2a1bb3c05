<%@ Page Title="Vehicles Renewal Record" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptvehiclerenewalrecord.aspx.cs" Inherits="Transport_rptvehiclerenewalrecord" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function ShowReport()
    {
        var ret = Ajax.Mtd.ShowVehicleRenewalRecord();
        if (ret.error == null && ret.value != null)
            $("#divreport").html(ret.value);
        ResizeIFrame();
    }
    $(ShowReport);
    </script>
    <input type="button" value="Show" class="buttonStyle" onclick="ShowReport()" />
    <div id="divreport"></div>
</asp:Content>
