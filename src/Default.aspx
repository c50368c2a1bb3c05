<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Title="Transport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <p class="subMainHead">
        <% if (Session["UserId"] != null) { %>
        Welcome, <%= HttpUtility.HtmlEncode(Convert.ToString(Session["UserName"])) %>. Choose a page from the menu.
        <% } else { %>
        Please <a href="<%= ResolveUrl("~/Login.aspx") %>">sign in</a>.
        <% } %>
    </p>
</asp:Content>
