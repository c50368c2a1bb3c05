<%@ Page Title="Vehicle Expenditure" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptexpenditurereport.aspx.cs" Inherits="Transport_rptexpenditurereport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    $(ResizeIFrame);
    </script>
    <asp:Literal ID="litReport" runat="server"></asp:Literal>
</asp:Content>
