<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="ExpenditureHeads.aspx.cs" Inherits="Trnsport_ExpenditureHeads" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript" src="../node_modules/jquery-blockui/jquery.blockUI.js"></script>
    <script language="javascript"  type="text/javascript" src="../js/TableKeyNavigation.js"></script>
   <script language="javascript" type="text/javascript">       
      var _deletedColl=new Array(),_editColl=new Array("");
       var _slNumber = 0;
       var _existExp, _hdnexpname, _hdnexpid, _rowToDel, _divexpHead;
       var _modeButton = 'i', _moduleId = 8;
   function ExpHeadOnLoad()
   {              
       _divexpHead = $("#divexpHead");
       _hdnexpname = $("#hdnExpname");
       _hdnexpid = $("#hdnExpId");
       OnrefreshGrid();
       
       }
       function OnEditRow(e)
        {
            var _altFlag=false;
            var _Exprow= $(e).closest("tr"); // Table row
            var _expcol= _Exprow.children().eq(0); 
            var _expId=_expcol.html();

            var _expnamecol = _Exprow.children().eq(1);
            var _tdExpname = _expnamecol.html();

            _hdnexpname.val(_tdExpname);
            _hdnexpid.val(_expId);
            if(_rowToDel == _expId)
            {
                alert("Cannot Edit while other row is being deleted");
                return false;
            }
            if(!CheckDefined(_expId))
            {
                _altFlag=true;
                _editColl.push(_expId);
            }
            
            _existExp.find("tr").each(function (i)
            {
            var row = $(this);
            var col2 = row.children().eq(0); 
            var _expId1 = col2.html();
            if(_expId == _expId1)
            {
                var col1 = row.children().eq(1);
                var expname = col1.html(); 
                var _txtExp2 =_existExp.find( "#txtEXNm");  // text box of expname
                _txtExp2.val(expname);
                if(_altFlag)
                _editColl.push($.trim(_txtExp2.val()));
            }
            });
            if(_altFlag)
           RemoveElement($.trim(_hdnexpname.val())); 
           _modeButton = 'u';
           OnInsExpClick();
           
        }
        function OnDelRow(e)
        {
            var _deleteFlag=true,i=0;
            var _Ddexprow= $(e).closest("tr"); // Table row
            if(_Ddexprow.html()==null) {
                alert("Sorry,Unable to fetch Expenditure type.Please refresh and retry !!");
                return false;
            }
            var _col1expId= _Ddexprow.children().eq(0); 
            var _expId=_col1expId.html();
            _rowToDel =  _expId;
            if(confirm("Are you sure to delete ?"))
            {
            for(i=1;i<=_editColl.length;i++)
            {
                if(_expId == _editColl[i])
                {
                alert("Cannot Delete.Expenditure type is being edited");
                _deleteFlag=false;
                return false;
                }
            }
            if(_deleteFlag)
            {
            if(Ajax.Mtd.DelExpenditure(_expId).value != "S") { alert("Couldn't Delete"); return false; }
            _existExp.find("tr").each(function (i)
            {
            var row = $(this);
            var col1 = row.children().eq(0);
            var _dexpId = col1.html(); 
            if(_expId == _dexpId)
            {
                _deletedColl.push(_dexpId);
                _existExp.find("#"+_dexpId).remove();

            }
            });
            OnrefreshGrid();
            }
            }
        }
       function CheckDefined(_chkid)
        {    
        var i;
        for(i=0;i<_editColl.length;i++)
        {
        if(_chkid == _editColl[i])
            return true;
        }
        return false;
        }
        function RemoveElement(e)
        {
        var _indx, _Testelemt;
        _indx = $.inArray(e, _editColl); 
        _Testelemt = _editColl[_indx]; 
        _editColl.splice($.inArray(_Testelemt, _editColl),1);
        }
       function FillGrid()
       {
        var _editimagebtn = "<div class='editimage' onclick='OnEditRow(this)' style='display:" + (_editFlag ? "block" : "none") + "'  />";
        var _deleteimagebtn = "<div class='deleteimage'  style='display:" + (_deleteFlag ? "block" : "none") + "' onclick='OnDelRow(this)' />";
        _existExp.find("tr").each(function (_i)
            {
            _i++;
                if (_i == 1)
                    return true;
            var row = $(this);
                var _dexpId = row.attr("id");
                if(_deletedColl.length>0)
                {
                for(i=0;i<_deletedColl.length;i++)
                    {
                    if(_dexpId == _deletedColl[i])
                        return true;
                    }
                    }
            var _col2a = row.children().eq(0);
            
            var _col2b = row.children().eq(1);
            _col2a.before("<td style='display:none'>" + _dexpId + "</td>");
            _col2a.html(_editimagebtn + _deleteimagebtn);
            _col2b.attr("align","left");
            });
       }
       function OnrefreshGrid()
        {
            var val = Ajax.Mtd.AllExpenditures(_editFlag, _deleteFlag, _moduleId).value;
        if(val.value != "")
            {
            _divexpHead.html(val);
            _existExp = $("#tblExpeden");
            }
            else
            alert("Sorry,Unable to fetch Expenditure Types.Please refresh and retry !!");
            }
        function OnSaveClick()
        {
        var i,e=0;
             _deletedColl.push(0);         
            var _expId = _hdnexpid.val();
            var _expName = _hdnexpname.val();
            if(_expName == "")
            {
                 alert("Enter Expenditure Type");
                 _hdnexpname.focus();
                 return false;
            }
            $.blockUI( { message: "<b>Saving Expenditure Heads...</b>" } );
                      
            var _ret=Ajax.Mtd.insUpdExpenditure(_modeButton,_expId,_expName,_moduleId);
            $.unblockUI();
            if(_ret.error!=null)                
            {
                alert("Sorry ,Unable to save.Please retry after refreshing !!");
                window.location = window.location.pathname;
                return false;
            }
            if(_ret.value == "S")
            {
                    if(_modeButton == "i")
                    {
                        alert('Expenditure type Saved successfully.');
                    }
                    else if(_modeButton == 'u')
                    {
                        alert('Expenditure type updated successfully.');
                    }
                }
                else if(_ret.value == "SA")
                {
                alert("Expenditure Type already exist.");
                _modeButton = 'i';
                _hdnexpname.val("");
                _hdnexpid.val("");
                _hdnexpname.focus();
                return false;             
                } 
                else {
                alert("Couldn't Save...Updation Failed");                       
                     return false;             
                    }
                
            OnrefreshGrid();
        }
        function OnCancelClick()
        {       
        _hdnexpname.val("");
            _hdnexpid.val("");
            _modeButton = 'i';       
            _hdnexpname.focus();     
        }
        function OnInsExpClick()
        {
            _hdnexpname.focus();
        }
        function OnCloseClick()
        {
            window.close();
        }
		 document.onkeydown=fkeyevents;      
        function fkeyevents(e)
        {    
            var src=getsrc(e);
            if(src != null)
            { 
            var _row,_prevrow;
            if (e.keyCode == 40)
            { 
                if(src.type=="text")
                {
                _row = src.parentNode.parentNode;  // This is the table row 
                _row = getNextCell(_row);
                src.blur();
                _prevrow = _row.nextSibling;  
                }
                else
                {
                _prevrow = src.parentNode.parentNode;
                }
                if(_prevrow != null)
                {
                    _prevrow = getNextCell(_prevrow);
                    var _prevcell = _prevrow.children().eq(0);
                    
                _prevcell.focus();
                 }
             }
             if (e.keyCode == 38)
             { 
                if(src.type=="text")
                {
                _row = src.parentNode.parentNode;  // This is the table row 
                _row = getPrevCell(_row);
                src.blur();
                _prevrow = _row.previousSibling;  
                }
                else
                {
                _prevrow = src.parentNode.parentNode;
                }
                if(_prevrow != null)
                {
                    _prevrow = getPrevCell(_prevrow);
                    var _prevcell = _prevrow.children().eq(0);
                    
                _prevcell.focus();
                 }
             }
             roweditevents(src);
         }
        }
        </script>
<div style="padding:5px;">
            <table style="width: 35%; margin: auto;" class="popupTable">
            <tr>
                <td colspan="2" class="subMainHead" style="background-color: #c3c3c3">
                    <img src='../Images/expenditures.png' style='cursor: pointer;' alt='Expenditure Types' />
                    EXPENDITURE HEADS</td></tr>
                    <tr>
                <td align="right">
                Expenditure Type &nbsp;:
                </td>
                <td align="left">
                <input type="hidden" id="hdnExpId"/>
                    <input type="text" id="hdnExpname" />                    
                </td>
            </tr>
            <tr>
            <td colspan='2' align='center'>
            <input type="button" id="btnSubmit" value="Save" class="buttonStyle" onclick="OnSaveClick();"  />
                    
                    <input type="button" id='btnCancel' 
                        value="Cancel" onclick="OnCancelClick()" class="buttonStyle"   />
                        </td></tr>
                            <tr>
                <td colspan="2">
                   <div id="divexpHead" 
                        >                   
                   </div>
                </td>
            </tr>
        </table>
        </div>
</asp:Content>
