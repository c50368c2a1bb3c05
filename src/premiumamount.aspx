<%@ Page Title="Premium Amount" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="premiumamount.aspx.cs" Inherits="Transport_premiumamount" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    var _ctlvehicle;
        function OnBodyLoad()
        {
            _ctlvehicle=$("#<%=ddlVehicle.ClientID %>");
            $("#tdpreamt").attr("class","tabSelected");
            
        }
        function OnDropDownChange()
        {
            var VehicleId = _ctlvehicle.val();
            var val = Ajax.Mtd.GetDetails(VehicleId);
            var val1;
            if((val.error==null)&&(val.value!=null))
            {
                    val1=val.value;
                    $("#divDetails").html(val1);
                    $(".datePicker").datepicker({inline: true, dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true,yearRange:'<%=Convert.ToString(DateTime.Now.Year-10)%>'+':'+'<%=Convert.ToString(DateTime.Now.Year+10)%>'}); 
            }                
        }  
        function OnSaveClick()
        {
            var VehicleId,ReceiptNo,ReceiptDate,Amount,PremPeriod,PolicyNo;
            VehicleId = _ctlvehicle.val();
            ReceiptNo = $("#txtNo").val().trim();
            
            ReceiptDate = $("#txtDate").val();
            Amount = $("#txtAmount").val();
            Amount=Amount.replace(",","");
            PremPeriod = document.getElementById("lblPeriod").innerHTML;
            PremPeriod=PremPeriod.trim();
            PolicyNo=document.getElementById("lblPolicyNo").textContent.trim();
            
            if(ReceiptNo == "")
            {
                alert("Enter Receipt Number.");
                $("#txtNo").focus();
                return false;
            }
            if(ReceiptDate == "")
            {
                alert("Select Receipt Date.");
                $("#txtDate").focus();
                return false;
            }
            if(Amount == "" || Amount == "0")
            {
                alert("Enter Valid Amount.");
                $("#txtAmount").focus();
                $("#txtAmount").select();
                return false;
            }
            var val = Ajax.Mtd.SaveReceipt(VehicleId, ReceiptNo, ReceiptDate, Amount, PremPeriod,PolicyNo);
            var res;
            if((val.error==null)&&(val.value!=null))
            {
                res=val.value;
                if(res == "S")
                {
                    alert("Save successfull");
                    OnDropDownChange();
                }
                else if(res == "SA")
                    alert("Already exist.");
                else
                    alert("Sorry.Unable to save.Please try after sometime.");
            }
        }
    </script>

        <table style="width: 35%" cellpadding="0" cellspacing="0">
            <tr>
                <td class="gvHeaderStyle">
                    Vehicle</td>
                <td style="width: 65%">
                    <asp:DropDownList ID="ddlVehicle" runat="server" style="width: 35%">
                    </asp:DropDownList></td>
            </tr>
        
    </table>
    <div id="divDetails" class="gvStyle">
    </div>
   
</asp:Content>
