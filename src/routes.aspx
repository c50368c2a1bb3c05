<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="routes.aspx.cs"
    Inherits="Transport_routes" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

    <script language="javascript" type="text/javascript">
var _ddlvehicle,_routeid;
var _arrhaltcheckbox,_arrhaltamount,_arrddlhour,_arrddlmin,_arrddlampm;
function _onBodyLoad()
{
    _ddlvehicle=$("#<%=ddlVehicle.ClientID %>");
    var oRoute=new Route(0);
    oRoute.FillRoutesList();
    var oVehicle=new Vehicle(0,"");
    oVehicle.FillVehiclesList(_ddlvehicle[0]);
    Driver=new Driver(0);
    Driver.FillList("<%=ddldriver.ClientID %>");
    Driver.FillStaffList(_ddlstafflist[0]);
    oRoute.FillHalts();
    oRoute.FillAllHalts();
    oRoute.FillOtherHalts();
}
</script>

<link href="App_Themes/StyleFiles/Validation.css" type="text/css" rel="Stylesheet"/>

<script language="javascript" type="text/javascript">
// Vehicles and drivers are bound by the server (ddlVehicle, ddldriver); the page has no staff list.
var _ddlstafflist = [];
var oRoute = new Route(0);
function Route(routeId) { this.routeId = routeId; }
Route.prototype.FillRoutesList = function ()
{
    var ret = Ajax.Mtd.ShowAllRoutes(_newFlag, _editFlag, _deleteFlag);
    if (ret.error == null && ret.value != null) { $("#divRoutesList").html(ret.value); $("#divRoutes").show(); }
};
Route.prototype.FillHalts = function ()
{
    var ret = Ajax.Mtd.ShowHalts();
    if (ret.error == null && ret.value != null) $("#divRouteHalts").html(ret.value);
};
// Shows the halts whose name holds the search text (all when it is empty).
Route.prototype.FillAllHalts = function ()
{
    var text = $.trim($("#txthaltsearch").val()).toLowerCase();
    $("#tblHalts tr:gt(0)").each(function () { $(this).toggle($(this.cells[2]).text().toLowerCase().indexOf(text) >= 0); });
};
// The start point list: every halt.
Route.prototype.FillOtherHalts = function ()
{
    var ddl = $("#ddlStartPoint").html("<option value='0'>-Select Start Point-</option>");
    $("#tblHalts tr:gt(0)").each(function () { ddl.append($("<option/>").val($(this).find("input").attr("name")).text($(this.cells[2]).text())); });
};
Route.prototype.Show = function () { this.Close(); this.FillRoutesList(); };
Route.prototype.Close = function () { $(".divouter").hide(); };
function Vehicle(vehicleId, vehicleNo) { this.vehicleId = vehicleId; this.vehicleNo = vehicleNo; }
Vehicle.prototype.FillVehiclesList = function (ddl) { };
function Driver(driverId) { this.driverId = driverId; }
Driver.prototype.FillList = function (ddlId) { };
Driver.prototype.FillStaffList = function (ddl) { };
Driver.prototype.Show = function () { location.href = "drivers.aspx"; };
function DisplayStudents() { location.href = "routestudents.aspx"; }
function Displayhalts() { location.href = "halts.aspx"; }
function _onEditStudentsHaltClick() { location.href = "editstudentshalt.aspx"; }
function onCloseClick() { $("#divstudents").hide(); }
function checkKeycode(e) { if (e.keyCode == 13) { e.preventDefault(); oRoute.FillAllHalts(); } }
function _onHaltClearClick() { $("#txthaltsearch").val(""); oRoute.FillAllHalts(); }
function _onNewClick()
{
    _routeid = 0;
    $("#txtRouteNo").val("");
    _ddlvehicle.val("0"); $("#ddlStartPoint").val("0"); $("#<%=ddldriver.ClientID %>").val("0");
    $("#tblHalts input:checkbox").prop("checked", false);
    $("#tblHalts select").prop("selectedIndex", 0);
    $("#divRouteDetails").show();
}
function _onEditClick(routeId, div)
{
    var cells = $(div).closest("tr")[0].cells;
    _onNewClick();
    _routeid = routeId;
    $("#txtRouteNo").val($(cells[0]).text());
    _ddlvehicle.find("option").filter(function () { return $(this).text() == $(cells[1]).text(); }).prop("selected", true);
    $("#ddlStartPoint").val($(cells[2]).attr("name"));
    $("#<%=ddldriver.ClientID %>").val($(cells[3]).attr("name"));
    var ret = Ajax.Mtd.ShowHaltsByRoute(routeId);
    if (ret.error == null && ret.value != null)
    {
        $.each(ret.value, function (i, h)
        {
            var row = $("#tblHalts input[name='" + h.haltid + "']").prop("checked", true).closest("tr");
            var t = /^(\d\d):(\d\d) (AM|PM)$/.exec(h.bustime);
            if (t != null) { row.find("select:eq(0)").val(t[1]); row.find("select:eq(1)").val(t[2]); row.find("select:eq(2)").val(t[3]); }
        });
    }
}
function _onSaveClick()
{
    var routeNo = $.trim($("#txtRouteNo").val());
    if (routeNo == "") { alert("Enter route no"); return; }
    var ids = [], amounts = [], times = [];
    $("#tblHalts input:checked").each(function ()
    {
        var row = $(this).closest("tr"), s = row.find("select");
        ids.push(this.name); amounts.push($(row[0].cells[3]).text());
        times.push(s[0].selectedIndex == 0 ? "" : $(s[0]).val() + ":" + ($(s[1]).val() == "-" ? "00" : $(s[1]).val()) + " " + $(s[2]).val());
    });
    var ret = Ajax.Mtd.SaveRoute(_routeid, routeNo, _ddlvehicle.val(), $("#ddlStartPoint").val(), ids, amounts, times, $("#<%=ddldriver.ClientID %>").val());
    if (ret.error == null && ret.value == "S") { alert("Saved"); $("#divRouteDetails").hide(); oRoute.FillRoutesList(); }
    else if (ret.value == "SE") alert("Session expired. Please sign in again.");
    else alert("Unable to save: " + (ret.error ? ret.error.Message : ret.value));
}
function _onDeleteClick(routeId)
{
    if (!confirm("Delete this route?")) return;
    var ret = Ajax.Mtd.DeleteRoute(routeId);
    if (ret.error == null && ret.value == "S") oRoute.FillRoutesList();
    else if (ret.value == "SE") alert("Session expired. Please sign in again.");
    else alert("Unable to delete: " + (ret.error ? ret.error.Message : ret.value));
}
</script>

<table width="100%" cellpadding="0" cellspacing="0">
<tr align="center"><td align="center" style="font-weight:bold;font-size:large;color:#333333">Transport
    </td></tr>
<tr><td>
<table width="90%" cellpadding="0" cellspacing="0">
<tr valign="top" align="left">
<td width="15%">
<div class="ShowDivStyle" id="divnews">
      <div class="ShowDivHeader">MENU</div>
      <div>
  <menu id="menuoptinalqual" type="context">
    <li>
      <a onclick="oRoute.Show()">Routes List</a></li>
    <li>
      <a onclick="Driver.Show()">Drivers List</a></li>
   <li>
      <a onclick="DisplayStudents()">Students List</a></li>
    <li>
      <a onclick="Displayhalts()">Halts List</a></li>
      <li>
      <a onclick="_onEditStudentsHaltClick()">Update Student's Halt</a></li>
  </menu>
      </div>
      </div>
      </td>
      <td>
<div id="divRoutes" class="divouter" style="width:90%;display:none;">
            <div class="divinner">
                <div class="divheader">
                    <table width="100%" cellpadding="0" cellspacing="0">
                        <tr>
                            <td class="tdheading">Route Details</td>
                            <td align="right"><button onclick="oRoute.Close()" type="button" class="stdSmallTextButton">Close</button>  </td>
                        </tr>
                    </table>
                </div>
                <div id="divRoutesList" class="divcontent"></div> 
                </div>
            </div>
        <center>
            <div id="ErrorMessage">
            </div>
        </center>
          <div id="divstudents" class="divouter" style="width:65%;display:none; ">
            <div class="divinner">
                <div class="divheader">
                    <table width="100%" cellpadding="0" cellspacing="0">
                        <tr>
                            <td class="tdheading">Section Wise Students</td>
                            <td align="right"><button type="button" onclick="onCloseClick()" class="stdSmallTextButton">Close</button></td>
                        </tr>
                    </table>
                </div>
                <br />
                <div id="divstudentscontent" class="divcontent" ></div>
            </div>
        </div>
       <div id="divhalts" class="divouter" style="width:65%;display:none; ">
            <div class="divinner">
                <div class="divheader">
                    <table width="100%" cellpadding="0" cellspacing="0" >
                    <tr>
                            <td class="tdheading" align="left" style="font-size:large">Haltwise Students</td>
                            <td align="right"><button type="button" onclick="oRoute.Close()" class="stdSmallTextButton">Close</button></td>
                        </tr>
                        <tr><td ><label>Halt Name : </label><input type="text" id="txthaltsearch" onkeydown="checkKeycode(event)" name="haltid" />
                                <input type="button" value="Find" onclick="oRoute.FillAllHalts()" class="smallButton" /><input id="Button2" type="button" value="Clear" class="smallButton" onclick="_onHaltClearClick()"/>
                               </td></tr>
                    </table>
                </div>
                
                <div id="divhaltslist" class="divcontent" ></div>
            </div>
        </div>
        <div id="divstudenthalts" class="divouter" style="width:35%;display:none; ">
            <div class="divinner">
                <div class="divheader">
                    <table width="100%" cellpadding="0" cellspacing="0">
                        <tr><td class="tdheading">Student Halts</td><td align="right">
                        <button type="button" onclick="oRoute.Close()" class="stdSmallTextButton">Close</button></td></tr></table></div>
                <div id="divstudenthaltscontent" class="divcontent" ></div>
            </div>
        </div>
        <div id="divRouteDetails" class="divouter" style="width:50%;display:none; ">
            <div class="divinner">
                <table width="100%" cellpadding="2" cellspacing="0">
                    <tr><td align="left">Route No</td><td align="left"><input type="text" id="txtRouteNo" /></td></tr>
                    <tr><td align="left">Start Point</td><td align="left"><select id="ddlStartPoint"></select></td></tr>
                    <tr><td align="left">Vehicle</td><td align="left"><asp:DropDownList ID="ddlVehicle" runat="server" Width="90%"></asp:DropDownList></td></tr>
                    <tr><td align="left">Driver</td><td align="left"><asp:DropDownList ID="ddldriver" runat="server"></asp:DropDownList></td></tr>
                    <tr><td colspan="2"><div id="divRouteHalts"></div></td></tr>
                    <tr><td colspan="2" align="center"><input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
                        <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divRouteDetails').hide()" /></td></tr>
                </table>
            </div>
        </div>
    </td>
    </tr>
    </table>
    </td>
    </tr>
        </table>
</asp:Content>
