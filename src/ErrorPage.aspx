<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Title="Session Ended" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <center>
        <p class="style24">Your session has ended.</p>
        <p><a href="<%= ResolveUrl("~/Login.aspx") %>">Sign in again</a></p>
    </center>
</asp:Content>
