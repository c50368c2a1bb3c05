<%@ Page Title="Transport Students Import" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="transportoffline.aspx.cs" Inherits="Transport_transportoffline" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onImportClick()
    {
        var file = $("#<%=ctlFile.ClientID%>")[0].files[0], sheet = $.trim($("#txtSheetName").val());
        if (!file) { alert("Select the Excel file"); return false; }
        if (sheet == "") { alert("Enter the sheet name"); $("#txtSheetName").focus(); return false; }
        var fd = new FormData();
        fd.append("file", file);
        var xhr = new XMLHttpRequest();
        xhr.open("POST", "<%=ResolveUrl("~/Upload.ashx") %>", false);
        xhr.send(fd);
        if (xhr.status != 200) { alert("Unable to upload the file"); return false; }
        var ret = Ajax.Mtd.ImportTransportStudents(xhr.responseText, sheet);
        if (ret.error == null && ret.value != null)
            $("#divResult").html(ret.value);
    }
    </script>

    <table cellpadding="2">
        <tr><td colspan="2" class="subMainHead">IMPORT TRANSPORT STUDENTS</td></tr>
        <tr><td align="right">Excel File</td><td><asp:FileUpload ID="ctlFile" runat="server" /></td></tr>
        <tr><td align="right">Sheet Name</td><td><input type="text" id="txtSheetName" value="Sheet1" /></td></tr>
        <tr><td></td><td><input type="button" value="Import" class="buttonStyle" onclick="_onImportClick()" /></td></tr>
        <tr><td colspan="2">Columns: rollno, route, halt, CommitedAmount, regdate</td></tr>
    </table>
    <div id="divResult"></div>
</asp:Content>
