<%@ Page Title="Routes Report" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="routesreport.aspx.cs" Inherits="Transport_routesreport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onBodyLoad()
    {
        var ret = Ajax.Mtd.FillRoutes();
        if (ret.error == null && ret.value != null) $("#divRoutes").html(ret.value);
    }
    // Called with the routes list (its chosen route) or with a route id from the halt search.
    function _showHalts(route)
    {
        var ret = Ajax.Mtd.ShowHalts(typeof route == "object" ? route.value : route, _printFlag);
        if (ret.error == null && ret.value != null) $("#divReport").html(ret.value);
    }
    function _onSearchClick()
    {
        var ret = Ajax.Mtd.HaltSearch($.trim($("#txtLocation").val()));
        if (ret.error == null && ret.value != null) $("#divSearch").html(ret.value);
    }
    function _onHaltsReportClick()
    {
        var ret = Ajax.Mtd.ShowOnlyHalts();
        if (ret.error == null && ret.value != null) $("#divReport").html(ret.value);
    }
    </script>

    <div id="divRoutes"></div>
    <p>Halt <input type="text" id="txtLocation" onkeydown="if (event.keyCode == 13) { _onSearchClick(); return false; }" />
        <input type="button" value="Search" class="buttonStyle" onclick="_onSearchClick()" />
        <input type="button" value="Halts Report" class="buttonStyle" onclick="_onHaltsReportClick()" /></p>
    <div id="divSearch"></div>
    <div id="divReport"></div>
</asp:Content>
