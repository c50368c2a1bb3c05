<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="transportreceipt.aspx.cs" Inherits="transportreceipt" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
  <script language="javascript" type="text/javascript">
    var _ctlstudent, _divStu,_flag;
    function IntlzControls()
    {
       _ctlstudent = $("#txtStudent");
       _divStu = $("#divStu");             
       $('#tdtranr').attr("class","tabSelected");
    }
    function StudentBlur()
    {
        _flag=0;
        var rollno = _ctlstudent.val();
        if(rollno!="")
        {
            var ret = Ajax.Mtd.getDueTransDets(rollno,_flag);
             if(ret.error == null && ret.value != null)
                {
                    _divStu.html(ret.value).show();
                    $(".datePicker").datepicker({inline: true, dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true,yearRange:'<%=Convert.ToString(DateTime.Now.Year-10)%>'+':'+'<%=Convert.ToString(DateTime.Now.Year+10)%>',maxDate:0}); 
                }
        }
    }
    function OnCancelClk()
    {
        OnParentClick();
       _ctlstudent.val("");
       _ctlstudent.focus();
    }
    function OnParentClick()
    {
        _divStu.html("");   
         _divStu.hide();
         _ctlstudent.val("");
    }
    function refreshdatassc()
    {
        StudentBlur();
    }
    function OnSubmitClk()
    {
        
         var studenroll= _ctlstudent.val();
         var rcptdt=$("#txtDate").val();
         var amount=$("#txtAmtPaid").val().trim();
         if(studenroll == "" || isNaN(studenroll))
         {
            alert("Enter valid roll number");
            _ctlstudent.focus();
            return false;
         }
         if(rcptdt == "")
         {
            alert("Select Date");
            $("#txtDate").focus();
            return false;
         }
         if(amount == "" || isNaN(amount))
         {
            alert("Enter valid amount");
            $("#txtAmtPaid").focus();
            return false;
         }
         var ret=Ajax.Mtd.saveTranReceipt(studenroll,rcptdt,amount);
         if(ret.error == null && ret.value != null)
         {
            if(ret.value == "S")
            {
                alert("Saved successfully");
                refreshdatassc();
            }
            else if(ret.value == "SA")
                alert("Already taken");
            else
                alert("Sorry.Unable to save.Please try again after sometime");
         }
    }
  </script>
  <br />
    <div>
        <center>        
        <table class="popupTable" style='width: 40%;' cellspacing="0" cellpadding="0">
       
        <tr>
        <td align="left"  class="subMainHead"  colspan="2" style="border-bottom: #006699 1px solid; text-align: left">
            <img src='../Images/receipt.png' style='cursor: pointer;' alt='Transport Receipt' />
            TRANSPORT RECEIPT</td>
        </tr>
        <tr>
        <td align="right" class="tableheadStyle"  >Student Roll No &nbsp;:&nbsp;
       <input type="hidden" id="hdnflag" />
        </td>
        <td align="left">
        <input type="text" id="txtStudent" onblur="StudentBlur()" />
        </td>
        </tr>
        </table>
        </center>
    </div>
    <div id="divStu"></div>
</asp:Content>
