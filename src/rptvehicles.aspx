<%@ Page Title="Vehicles List" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptvehicles.aspx.cs" Inherits="Transport_rptvehicles" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    $(function () {
        var ret = Ajax.Mtd.VehiclesListReport();
        if (ret.error == null && ret.value != null)
            $("#divreport").html(ret.value);
    });
    </script>
    <div id="divreport"></div>
</asp:Content>
