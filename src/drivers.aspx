<%@ Page Title="Drivers" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="drivers.aspx.cs" Inherits="Transport_drivers" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _driverId = 0, _employeeId = 0;
    $(function ()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        showDrivers();
    });
    function showDrivers()
    {
        var ret = Ajax.Mtd.ShowDriversList(_editFlag, _deleteFlag, _newFlag);
        if (ret.error == null && ret.value != null) $("#divDrivers").html(ret.value);
    }
    function onNewDriverClick()
    {
        _driverId = 0; _employeeId = 0;
        $("#divForm input[type=text], #divForm textarea").val("");
        $("#divStaff").html("");
        $("#divForm").show();
    }
    function onEditDriverClick(div)
    {
        var row = $(div).closest("tr"), c = row[0].cells;
        onNewDriverClick();
        _driverId = row.attr("name"); _employeeId = $(c[0]).attr("name");
        $("#txtAddress").val(row.attr("title")); $("#txtExperience").val($(c[1]).attr("name"));
        $("#txtCode").val($(c[1]).text()); $("#txtName").val($(c[2]).text()); $("#txtMobile").val($(c[3]).text());
        $("#txtDOB").val($(c[4]).text()); $("#txtDOJ").val($(c[5]).text()); $("#txtLicence").val($(c[6]).text()); $("#txtValid").val($(c[7]).text());
    }
    function onDeleteDriverClick(div)
    {
        if (!confirm("Delete this driver?")) return;
        var ret = Ajax.Mtd.RemoveDriver($(div).closest("tr").attr("name"));
        if (ret.error == null && ret.value == "S") showDrivers();
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    function fillStaff(ddl)
    {
        var ret = Ajax.Mtd.FillStaffList(ddl.value);
        if (ret.error == null && ret.value != null) $("#divStaff").html(ret.value);
    }
    // Takes the picked employee's details into the driver's form.
    function setStaffDetails(radio)
    {
        var row = $(radio).closest("tr"), c = row[0].cells;
        _employeeId = radio.value;
        $("#txtAddress").val(row.attr("title")); $("#txtDOB").val($(c[0]).attr("name")); $("#txtDOJ").val($(c[1]).attr("name"));
        $("#txtCode").val($(c[1]).text()); $("#txtName").val($(c[2]).text()); $("#txtMobile").val($(c[2]).attr("name"));
    }
    function onSaveClick()
    {
        var name = $.trim($("#txtName").val());
        if (name == "") { alert("Enter driver name"); return; }
        var ret = Ajax.Mtd.SaveDriverDetails(_driverId, _employeeId, $("#txtCode").val(), name, $("#txtAddress").val(), $("#txtMobile").val(),
            $("#txtDOB").val(), $("#txtDOJ").val(), $("#txtLicence").val(), $("#txtValid").val(), $("#txtExperience").val() || "0");
        if (ret.error == null && ret.value == "S") { $("#divForm").hide(); showDrivers(); }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <div id="divForm" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td>Department</td><td><asp:DropDownList ID="ddldept" runat="server"></asp:DropDownList></td><td colspan="2" rowspan="6" valign="top"><div id="divStaff"></div></td></tr>
            <tr><td>Code</td><td><input type="text" id="txtCode" /></td></tr>
            <tr><td>Name</td><td><input type="text" id="txtName" /></td></tr>
            <tr><td>Address</td><td><textarea id="txtAddress" rows="2"></textarea></td></tr>
            <tr><td>Mobile No</td><td><input type="text" id="txtMobile" /></td></tr>
            <tr><td>Date of Birth</td><td><input type="text" id="txtDOB" class="datePicker" /></td></tr>
            <tr><td>Date of Joining</td><td><input type="text" id="txtDOJ" class="datePicker" /></td></tr>
            <tr><td>Licence No</td><td><input type="text" id="txtLicence" /></td></tr>
            <tr><td>Valid Upto</td><td><input type="text" id="txtValid" class="datePicker" /></td></tr>
            <tr><td>Experience (Years)</td><td><input type="text" id="txtExperience" /></td></tr>
            <tr><td colspan="2" align="center"><input type="button" value="Save" class="buttonStyle" onclick="onSaveClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
    <div id="divDrivers"></div>
</asp:Content>
