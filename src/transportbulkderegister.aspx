<%@ Page Title="Bulk De-Registration" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="transportbulkderegister.aspx.cs" Inherits="Transport_transportbulkderegister" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagName="WUCCourseBranch" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onShowClick()
    {
        if (_wucCourseId() == 0) { alert("Select course"); return false; }
        var ret = Ajax.Mtd.ShowTransportStudents(_wucCourseId(), _wucBranchId(), _wucSemesterId());
        if (ret.error == null && ret.value != null)
        {
            $("#divstudents").html(ret.value);
            $("#divstudents .datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
            ResizeIFrame();
        }
    }
    function onSaveBulkDeRegistration()
    {
        var rollNos = [], dates = [], remarks = [];
        $("#tblstudents tr:gt(0)").each(function () {
            var box = $(this.cells[1]).find("input:checkbox");
            if (box.prop("checked")) { rollNos.push(box.val()); dates.push($(this).find(".datePicker").val()); remarks.push($(this).find("textarea").val()); }
        });
        if (rollNos.length == 0) { alert("Select students"); return false; }
        if ($.inArray("", dates) >= 0) { alert("Enter the date of each selected student"); return false; }
        var ret = Ajax.Mtd.BulkDeRegistration(rollNos, dates, remarks);
        if (ret.error == null && ret.value == "S") { alert("De-registered successfully"); _onShowClick(); }
        else alert("Unable to de-register: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <uc1:WUCCourseBranch ID="WUCCourseBranch1" runat="server" />
    <input type="button" value="Show Students" class="buttonStyle" onclick="_onShowClick()" />
    <div id="divstudents"></div>
</asp:Content>
