<%@ Page Title="Transport Strength" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="transportstrength.aspx.cs" Inherits="Transport_transportstrength" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <div id="divReport" runat="server"></div>
</asp:Content>
