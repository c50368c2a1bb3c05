<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="rptdrivers.aspx.cs" Inherits="Transport_rptdrivers" Title="" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

    <div id="mainDiv" style="width:100%">
        
        <div style="padding:10px;">
          <label style="font-size:1.5em;font-weight:bold;">Export Drivers List In Excel Format</label><br /><br />
            <a href="ExcelDrivers.aspx"><img src="../Images/exportexcel.jpg" alt="Export To Excel" title="Export To Excel" /></a> 
        </div>
        <div style="padding:20px;" id="divReport">
            
        </div>
        <script language="javascript" type="text/javascript">
        var ret = Ajax.Mtd.ShowDriversList();
        if (ret.error == null && ret.value != null) $("#divReport").html(ret.value);
        </script>
        <div style="padding:20px; height:215px;">
            <label style="font-size:1.5em;font-weight:bold;">Export Vehicle List In Excel Format</label><br /><br />
            <a href="ExcelVehicle.aspx"><img src="../Images/exportexcel.jpg" alt="Export To Excel" title="Export To Excel" /></a> 
        </div>
    </div>
</asp:Content>
