<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="transportreceipt.aspx.cs" Inherits="transportreceipt" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
  <script language="javascript" type="text/javascript">
    var _ctlstudent, _divStu;
    function IntlzControls()
    {
       _ctlstudent =$("#txtStudent");
       _divStu = $("#divStu");             
    }
    function StudentBlur()
    {
        var rollno = _ctlstudent.val();
        if(rollno!="")
        {
            var ret = Ajax.Mtd.getDueTransDets(rollno);
             if(ret.error == null && ret.value != null)
                {
                    _divStu.html(ret.value);
                    $(".datePicker").datepicker({inline: true, dateFormat: 'dd/mm/yy', changeMonth: true, changeYear: true,yearRange:'<%=Convert.ToString(DateTime.Now.Year-10)%>'+':'+'<%=Convert.ToString(DateTime.Now.Year+10)%>'}); 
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
    }
    function OnSubmitClk()
    {
         var studenroll= _ctlstudent.val();
         var rcptdt=$("#txtDate").val();
         var amount=$("#txtAmtPaid").val();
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
                OnCancelClk();
            }
            else if(ret.value == "SA")
                alert("Already taken");
            else
                alert("Sorry.Unable to save.Please try again after sometime");
         }
    }
  </script>
    <div style="padding:5px;">
        <center>
        <table class="popupTable" style='width: 40%;'>
        <tr >
        <td align="center" colspan="2"  class="subMainHead">TRANSPORT RECEIPT</td>
        </tr>
        <tr>
        <td align="right" class="tableheadStyle">Student Roll No &nbsp;:&nbsp;</td>
        <td align="left">
        <input type="text" id="txtStudent" onblur="StudentBlur()" />
        </td>
        </tr>
        </table>
        </center>
    </div>
    <div id="divStu"></div>
</asp:Content>
