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
    var Driver=new Driver(0);
    Driver.FillList("<%=ddldriver.ClientID %>");
    Driver.FillStaffList(_ddlstafflist[0]);
    oRoute.FillHalts();
    oRoute.FillAllHalts();
    oRoute.FillOtherHalts();
}
</script>

<link href="App_Themes/StyleFiles/Validation.css" type="text/css" rel="Stylesheet"/>

<script language="javascript" type="text/javascript">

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
                    <tr><td align="left">Vehicle</td><td align="left"><asp:DropDownList ID="ddlVehicle" runat="server" Width="90%"></asp:DropDownList></td></tr>
                    <tr><td align="left">Driver</td><td align="left"><asp:DropDownList ID="ddldriver" runat="server"></asp:DropDownList></td></tr>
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
