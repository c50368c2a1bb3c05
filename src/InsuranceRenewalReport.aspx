<%@ Page Title="Insurance Renewals" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="InsuranceRenewalReport.aspx.cs" Inherits="Transport_InsuranceRenewalReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function on_load()
    {
        var pre = $("#<%=hdnPreCnt.ClientID %>").val() || "0", ren = $("#<%=hdnRenCnt.ClientID %>").val() || "0";
        $("#spnCounts").text("Premiums due: " + pre + "    Renewals due: " + ren);
    }
    </script>

    <asp:HiddenField ID="hdnPreCnt" runat="server" />
    <asp:HiddenField ID="hdnRenCnt" runat="server" />
    <div class="subMainHead"><span id="spnCounts"></span></div>
    <div id="divReport" runat="server"></div>
</asp:Content>
