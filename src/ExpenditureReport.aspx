<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="ExpenditureReport.aspx.cs" Inherits="Transport_ExpenditureReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript"  type="text/javascript" src="../js/TableKeyNavigation.js"></script>
   <script language="javascript" type="text/javascript">
       var _ddlVehicle, _ddlExpenditure, _txtfromdt, _txttodate, _btnview, _divReport;
       $(function () {
       $(".datePicker").datepicker({ dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true });
       _ddlVehicle = $("#<%=ddlVehicle.ClientID %>");
       _ddlExpenditure = $("#<%=ddlExpenditure.ClientID %>");
       _txtfromdate = $("#txtfromdate");
       _txttodate = $("#txttodate");
       _divReport = $("#divReport");
       _btnview = $("#btnView");
       });
       var vehicleid = 0;
       var exppid = 0;
       document.onkeydown = fkeyevents;
       function fkeyevents() {
           roweditevents('');
       }
       function OnViewClick() {
           vehicleid = _ddlVehicle.val();
           expid = _ddlExpenditure.val();
           if (_txtfromdate.val() == "") {
               alert("Select From date");
               _txtfromdate.focus();
               return false;
           }
           if (_txttodate.val() == "") {
               alert("Select To date");
               _txttodate.focus();
               return false;
           }
           var fromDt = _txtfromdate.val();
           var toDt = _txttodate.val();
           if ($.datepicker.parseDate("dd/mm/yy", fromDt) > $.datepicker.parseDate("dd/mm/yy", toDt)) {
               alert("To date must be equal or greater than from date");
               _txttodate.focus();
               return false;
           }
           var ret = Ajax.Mtd.ExpenditureReport(vehicleid, expid, fromDt, toDt);
           if(ret.value!=null)
           _divReport.html(ret.value).show();
       }
       function BackToParent() {
           _divReport.html("").hide();
           _btnview.show();
           _ddlVehicle.focus();
       }
       function PrintDiv() {
           PrintPanel('tblReport');
       }
     
        function OnReportClick() {
            var ret = Ajax.Mtd.SubmitBtn(_txtfromdate.val(), _txttodate.val(), _ddlVehicle.val(), _ddlExpenditure.val());
            if (ret.error == null && ret.value != null)
                _divReport.html(ret.value).show();
        }
        function OnaddBill() {
            window.location.href = "transportbill.aspx?FM=Report&VehicleId=" + vehicleid + "&ExpId=" + expid;
        }
    </script>
    <center>
        <table style="width: 45%" class="popupTable">
            <tr>
                <td colspan="2" class="gvHeaderStyle">
                    VEHICLE EXPEDITURE
                </td>
            </tr>
            <tr>
                <td align="right">
                    VEHICLE &nbsp;:
                </td>
                <td align="left">
                    <asp:DropDownList ID="ddlVehicle" runat="server" onchange="BackToParent();">
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td align="right">
                    EXPENDITURE&nbsp;:
                </td>
                <td align="left">
                    <asp:DropDownList ID="ddlExpenditure" runat="server" onchange="BackToParent();">
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td align="right">
                    FROM DATE &nbsp;:
                </td>
                <td align="left">
                    <input type="text" id="txtfromdate" class="datePicker" onchange="BackToParent()" />
                </td>
            </tr>
            <tr>
                <td align="right">
                    TO DATE&nbsp;:
                </td>
                <td align="left">
                    <input type="text" id="txttodate" class="datePicker" onchange="BackToParent()" />
                </td>
            </tr>
            <tr>
                <td colspan="2" align="center">
                    <input type="button" id="btnView" value="View" class="buttonStyle" onclick="OnViewClick()" />
                    <input type="button" id="btnReport" value="Report" class="buttonStyle" onclick="OnReportClick()" />
                </td>
            </tr>
            <tr>
                <td colspan="2" align="center">
                    <asp:Label ID="lblError" runat="server" CssClass="error"></asp:Label>
                </td>
            </tr>
        </table>
        <br />
        <div id="divReport" style="display: none">
        </div>
    </center>
</asp:Content>
