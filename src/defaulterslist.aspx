<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="defaulterslist.aspx.cs" Inherits="defaulterslist" Title="Defaulters List" %>
<%@ Register Src="~/WUCCourseBranch.ascx" TagName="WUCCourseBranch" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

<script language="javascript" type="text/ecmascript">
var _rpttype;
var _ddlroute,_ddlvehicle;
function _onBodyLoad()
{
    _onWUCBodyLoad();
    _ddlroute=$("#<%=ddlRoute.ClientID%>");
    _ddlvehicle=$("#<%=ddlVehicle.ClientID%>");
}
// "V" shows the bus list, "R" the route list, anything else neither (the class report); the
// buttons come back, and the one clicked hides itself.
function ShowRtType(type)
{
    _rpttype = type;
    $("#trBus").toggle(type == "V");
    $("#trRoute").toggle(type == "R");
    $("#mainDiv input.btnSubmit").show();
}
function _onShowClick()
{
    var ret;
    if (_rpttype == "V" || _rpttype == "R")
    {
        var ddl = _rpttype == "V" ? _ddlvehicle : _ddlroute;
        if (ddl.val() == "0") { alert("Select " + (_rpttype == "V" ? "bus" : "route")); return; }
        ret = _rpttype == "V" ? Ajax.Mtd.ShowVehicleReport(ddl.val(), ddl.find("option:selected").text())
            : Ajax.Mtd.ShowRouteReport(ddl.val(), ddl.find("option:selected").text());
    }
    else
    {
        if (_wucCourseId() == 0) { alert("Select course"); return; }
        ret = Ajax.Mtd.ShowClassReport(_wucCourseId(), _wucBranchId(), _wucSemesterId());
    }
    if (ret.error == null && ret.value != null) $("#divReport").html(ret.value);
    else alert(ret.error ? ret.error.Message : "No data found");
}
function _onCancelClick()
{
    $("#divReport").html("");
    ShowRtType("");
}
</script> 
    <div id="mainDiv" style="width:100%">
        <table width="60%" align="center">          
             <tr>
                <td><uc1:WUCCourseBranch ID="WUCCourseBranch1" runat="server" />
</td></tr>
<tr id="trBus" style="display:none"><td style="width:40%" align="right">Bus.No</td><td style="width:1%">:</td><td align="left"><asp:DropDownList
                    ID="ddlVehicle" runat="server">
                </asp:DropDownList></td></tr>
<tr id="trRoute" style="display:none" ><td align="right">Route</td><td>:</td><td align="left"><asp:DropDownList ID="ddlRoute" runat="server">     
                    </asp:DropDownList></td>
            </tr>
            <tr>
                <td  colspan="3" align="center">
                    <table width="100%">
                        <tr align="center" ><td ><input type="button" value="Bus Wise" class="btnSubmit" onclick='ShowRtType("V");this.style.display="none";'/>
                        <input type="button" value="Route Wise" class="btnSubmit" onclick='ShowRtType("R");this.style.display="none";'/>
                        <input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()" /></td>
                        </tr>
                    </table>
                </td>
            </tr>                     
        </table>
    </div>
    <div id="divReport"></div>
</asp:Content>
