<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Login" Title="Sign In" %>
<%--
    A stand-in for the ERP's sign-in, which is not part of this module: it lists the users of
    tblUsers, and opening Login.aspx?userid=N puts that user's UserId, UserType, CompCode, DivCode,
    BaseCurrency and Options into the session and goes to Default.aspx. No password is asked.
--%>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <center>
        <table style="width: 40%" class="popupTable" cellpadding="2" cellspacing="0">
            <tr>
                <td class="gvHeaderStyle">SIGN IN AS</td>
            </tr>
            <tr>
                <td align="left">
                    <asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label>
                    <asp:Literal ID="litUsers" runat="server"></asp:Literal>
                </td>
            </tr>
        </table>
    </center>
</asp:Content>
