<%@ Page Title="Vehicles" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="VehicleMaster.aspx.cs" Inherits="VehicleMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _vehId = 0;
    function getAllVehicles()
    {
        $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
        var ret = Ajax.Mtd.AllVehicles();
        if (ret.error == null && ret.value != null)
        {
            var html = "<table class='popupTable' cellspacing='1' cellpadding='2' id='tblVehicles'><tr class='gvHeaderStyle'><td>Reg.No</td><td>Type</td><td>Model</td><td>Capacity</td><td></td><td></td></tr>";
            $.each(ret.value, function (i, v) {
                html += "<tr><td>" + $("<i/>").text(v.registrationnumber).html() + "</td><td>" + $("<i/>").text(v.vehicletype || "").html() + "</td><td>" + $("<i/>").text(v.model || "").html() + "</td><td>" + (v.capacity || "") + "</td>"
                    + "<td><div class='editimage' title='Edit' onclick='_onEditClick(" + v.vehicleid + ")' style='display:" + (_editFlag ? "block" : "none") + "'></div></td>"
                    + "<td><div class='deleteimage' title='Delete' onclick='_onDeleteClick(" + v.vehicleid + ")' style='display:" + (_deleteFlag ? "block" : "none") + "'></div></td></tr>";
            });
            $("#divVehicles").html(html + "</table>");
        }
        $("#btnNew").toggle(_newFlag);
    }
    function _onNewClick()
    {
        _vehId = 0;
        $("#divForm input[type=text], #fileRC").val("");
        $("#divForm").show();
    }
    function _onEditClick(vehId)
    {
        var ret = Ajax.Mtd.getVehicle(vehId);
        if (ret.error == null && ret.value != null)
        {
            var v = ret.value.Table[0];
            _vehId = vehId;
            $("#txtVehNo").val(v.registrationnumber); $("#txtType").val(v.vehicletype); $("#txtCost").val(v.vehiclecost);
            $("#txtModel").val(v.model); $("#txtEngine").val(v.enginenumber); $("#txtChassis").val(v.chassisnumber);
            $("#txtMake").val(v.make); $("#txtCapacity").val(v.capacity); $("#txtDOP").val(v.purchasedate);
            $("#txtFrom").val(v.purchasedfrom); $("#txtBillNo").val(v.billnumber); $("#txtDCNo").val(v.dcnumber); $("#fileRC").val("");
            $("#divForm").show();
        }
    }
    function _onDeleteClick(vehId)
    {
        if (!confirm("Delete this vehicle?")) return;
        var ret = Ajax.Mtd.DelVehicle(vehId);
        if (ret.error == null && ret.value == "") getAllVehicles();
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
    }
    function _uploadFile()
    {
        var file = $("#fileRC")[0].files[0];
        if (!file) return "";
        var fd = new FormData();
        fd.append("file", file);
        var xhr = new XMLHttpRequest();
        xhr.open("POST", "<%=ResolveUrl("~/Upload.ashx") %>", false);
        xhr.send(fd);
        return xhr.status == 200 ? xhr.responseText : null;
    }
    function _onSaveClick()
    {
        var vehNo = $.trim($("#txtVehNo").val());
        if (vehNo == "") { alert("Enter vehicle number"); $("#txtVehNo").focus(); return false; }
        var fileName = _uploadFile();
        if (fileName == null) { alert("Unable to upload the file"); return false; }
        var ret = Ajax.Mtd.SaveVehicle(_vehId, vehNo, $("#txtType").val(), $("#txtCost").val() || 0, $("#txtModel").val(), $("#txtEngine").val(),
            $("#txtChassis").val(), $("#txtMake").val(), $("#txtCapacity").val() || 0, $("#txtDOP").val(), $("#txtFrom").val(),
            $("#txtBillNo").val(), $("#txtDCNo").val(), fileName);
        if (ret.error == null && ret.value == "")
        {
            alert("Saved");
            $("#divForm").hide();
            getAllVehicles();
        }
        else if (ret.value == "SE") alert("Session expired. Please sign in again.");
        else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
    }
    </script>

    <input type="button" id="btnNew" value=" New " class="buttonStyle" onclick="_onNewClick()" />
    <div id="divForm" class="divouter" style="display:none">
        <table cellpadding="2">
            <tr><td>Vehicle No</td><td><input type="text" id="txtVehNo" /></td><td>Type</td><td><input type="text" id="txtType" /></td></tr>
            <tr><td>Cost</td><td><input type="text" id="txtCost" /></td><td>Model</td><td><input type="text" id="txtModel" /></td></tr>
            <tr><td>Engine No</td><td><input type="text" id="txtEngine" /></td><td>Chassis No</td><td><input type="text" id="txtChassis" /></td></tr>
            <tr><td>Make</td><td><input type="text" id="txtMake" /></td><td>Capacity</td><td><input type="text" id="txtCapacity" /></td></tr>
            <tr><td>Purchase Date</td><td><input type="text" id="txtDOP" class="datePicker" /></td><td>Purchased From</td><td><input type="text" id="txtFrom" /></td></tr>
            <tr><td>Bill No</td><td><input type="text" id="txtBillNo" /></td><td>DC No</td><td><input type="text" id="txtDCNo" /></td></tr>
            <tr><td>RC Document</td><td colspan="3"><input type="file" id="fileRC" /></td></tr>
            <tr><td colspan="4" align="center"><input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()" /></td></tr>
        </table>
    </div>
    <div id="divVehicles"></div>
</asp:Content>
