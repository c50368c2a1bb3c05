/*
 * Serves a driver maintenance page: on first load it fills a department dropdown, and four Ajax
 * methods registered in Page_Load hand HTML fragments or DAL results back to client script.
 * ShowDriversList and FillStaffList build tables from DAL rows and tuck extra values into title
 * and name attributes. SaveDriverDetails and RemoveDriver check for a UserId in session before
 * they call the stores DAL. Every database value written into markup goes through Encode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class Transport_drivers : System.Web.UI.Page
{
    NsCAPDAL.CAPStoresDAL objdal = new NsCAPDAL.CAPStoresDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, before the IsPostBack check, so the Ajax registration happens
        // whichever kind of request renders the page.
        Utility.RegisterTypeForAjax(typeof(Transport_drivers));
        if (!IsPostBack)
        {
            NsCAPDAL.CAPAdminDAL objAdminDal = new CAPAdminDAL();
            DataTable dt = objAdminDal.GetDepartments(0);
            ddldept.DataValueField = "departmentid";
            ddldept.DataTextField = "departmentname";
            ddldept.DataSource = dt;
            ddldept.DataBind();
            // The placeholder is inserted after DataBind, which rebuilds the items, so it ends up
            // first. Its value "0" means no department is chosen.
            ddldept.Items.Insert(0, new ListItem("-Department-", "0"));
            // Changing the department calls the client function fillStaff, passing the select
            // element.
            ddldept.Attributes.Add("onchange", "fillStaff(this)");
        }
    }
    /// <summary>
    /// Builds the driver list HTML. A null table gives an empty string. A table with no rows gives
    /// only the New Driver button, and only when allownew is set. The three flags decide which
    /// buttons are rendered.
    /// </summary>
    [AjaxMethod]
    public string ShowDriversList(bool allowedit, bool allowdelete,bool allownew)
    {
        objdal = new NsCAPDAL.CAPStoresDAL();
        StringBuilder strBuilder = new StringBuilder();
        DataTable dt = objdal.GetDriversList();
        if (dt != null)
        {
            if (allownew)
            {
                strBuilder.Append("<table width='95%' cellpadding='2' cellspacing='0' >");
                strBuilder.Append("<tr><td align='left'><input type='button' class='newbuttonStyle' value='New Driver' onclick='onNewDriverClick()'/></td></tr>");
                strBuilder.Append("</table>");
            }

            if (dt.Rows.Count > 0)
            {
                strBuilder.Append("<table id='tbllist' width='95%' cellpadding='2' cellspacing='0' class='popupTable'>");
                strBuilder.Append("<tr class='gvHeaderStyle'>");
                strBuilder.Append("<td>Sl.No</td>");
                strBuilder.Append("<td align='left'>Code</td>");
                strBuilder.Append("<td align='left'>Name</td>");
                strBuilder.Append("<td align='left'>Mobile.No</td>");
                strBuilder.Append("<td align='left'>DOB</td>");
                strBuilder.Append("<td align='center'>DOJ</td>");
                strBuilder.Append("<td align='left'>Licence.No</td>");
                strBuilder.Append("<td align='center'>Valid Upto</td>");
                strBuilder.Append("<td align='center'></td>");
                strBuilder.Append("<td align='center'></td>");
                strBuilder.Append("</tr>");
                // The serial number is for display only. It counts 1, 2, 3 in table order and is
                // independent of driverid.
                int slno = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    // Values without their own column travel in attributes so client script can
                    // read them from the row. The row title holds the correspondence address and
                    // the row name holds the driverid. The first cell's name holds the employeeid
                    // and the code cell's name holds the experience.
                    strBuilder.Append("<tr title='"+Encode(dr["correspondaddress"].ToString())+"' name='"+Encode(dr["driverid"].ToString())+"'>");
                    strBuilder.Append("<td name='" + Encode(dr["employeeid"].ToString()) + "'>"+slno+"</td>");
                    strBuilder.Append("<td align='left' name='" + Encode(dr["experience"].ToString()) + "'>"+Encode(dr["drivercode"].ToString())+"</td>");
                    strBuilder.Append("<td align='left'>" + Encode(dr["drivername"].ToString()) + "</td>");
                    strBuilder.Append("<td align='left'>" + Encode(dr["mobileno"].ToString()) + "</td>");
                    strBuilder.Append("<td align='center'>" + Encode(dr["dob"].ToString()) + "</td>");
                    strBuilder.Append("<td align='center'>" + Encode(dr["doj"].ToString()) + "</td>");
                    strBuilder.Append("<td align='left'>" + Encode(dr["licenceno"].ToString()) + "</td>");
                    strBuilder.Append("<td align='center'>" + Encode(dr["validdate"].ToString()) + "</td>");
                    strBuilder.Append("<td align='center'>");
                    // The edit and delete cells are always emitted, left empty when not allowed,
                    // so every row keeps the header's ten columns.
                    if (allowedit)
                    {
                        strBuilder.Append("<div class='editimage' title='edit' onclick='onEditDriverClick(this)'></div>");
                    }
                    strBuilder.Append("</td>");
                    strBuilder.Append("<td align='center'>");
                    if (allowdelete)
                    {
                        strBuilder.Append("<div class='deleteimage' title='delete' onclick='onDeleteDriverClick(this)'></div>");
                    }
                    strBuilder.Append("</td>");
                    strBuilder.Append("</tr>");
                    slno++;
                }
                strBuilder.Append("</table>");
            }
        }
        return strBuilder.ToString();
    }
    /// <summary>
    /// Lists one department's staff with a radio button each. All the buttons share the name
    /// radstaff, so only one can be checked. A null table returns an empty string, and a table with
    /// no rows returns the No data found message.
    /// </summary>
    [AjaxMethod]
    public string FillStaffList(int deptid)
    {
        StringBuilder strBuilder = new StringBuilder();
        NsCAPDAL.CAPEmpDAL objempdal = new CAPEmpDAL();
        DataTable dt = objempdal.GetEmployeeList(deptid,'N');
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                strBuilder.Append("<table id='tblstaff' width='100%' cellpadding='2' cellspacing='0' class='popupTable'>");
                strBuilder.Append("<tr class='gvHeaderStyle'>");
                strBuilder.Append("<td></td>");
                strBuilder.Append("<td align='left'>Code</td>");
                strBuilder.Append("<td align='left'>Name</td>");
                strBuilder.Append("</tr>");
                // An empty filter keeps every row, so Select only sorts them by employeename
                // ascending; rows named B, A come out as A, B.
                DataRow[] drarr = dt.Select("", "employeename");
                foreach (DataRow dr in drarr)
                {
                    // As in the driver list, the address goes in the row title, and dob, doj and
                    // cellphone ride in cell name attributes next to the visible code and name.
                    strBuilder.Append("<tr title='" + Encode(dr["CorrespondenceAddress"].ToString()) + "' >");
                    strBuilder.Append("<td name='" + Encode(dr["dob"].ToString()) + "'><input type='radio' name='radstaff' value='" + Encode(dr["employeeid"].ToString()) + "' onclick='setStaffDetails(this)'/></td>");
                    strBuilder.Append("<td align='left' name='" + Encode(dr["doj"].ToString()) + "'>" + Encode(dr["employeecode"].ToString()) + "</td>");
                    strBuilder.Append("<td align='left' name='" + Encode(dr["cellphone"].ToString()) + "'>" + Encode(dr["employeename"].ToString()) + "</td>");
                    strBuilder.Append("</tr>");
                }
                strBuilder.Append("</table>");
            }
            else
            {
                strBuilder.Append("<span class='style24'>No data found</span>");
            }
        }
        return strBuilder.ToString();
    }
    [AjaxMethod]
    public string SaveDriverDetails(int driverid, int employeeid, string dcode, string dname,string caddress,string mobileno,string dob,string doj, string licenceno, string validdate,string experience)
    {
        // With no UserId in session, returns "SE" without touching the database. Otherwise the
        // DAL's string result is passed straight back.
        if (Session["UserId"] == null) return "SE";
        // Empty dates stay empty. Any other value is passed through General.DateConversion before
        // saving.
        dob = dob != string.Empty ? General.DateConversion(dob) : string.Empty;
        doj = doj != string.Empty ? General.DateConversion(doj) : string.Empty;
        validdate = validdate != string.Empty ? General.DateConversion(validdate) : string.Empty;
        objdal = new NsCAPDAL.CAPStoresDAL();
        // A blank or whitespace-only experience is saved as 0. Any other text goes to
        // double.Parse, which throws on non-numeric input.
        return objdal.InsertUpdateDriver(driverid, employeeid, dcode,dname,caddress, mobileno, dob, doj, licenceno, validdate, experience.Trim() != string.Empty ? double.Parse(experience) : 0);
    }
    [AjaxMethod]
    public string RemoveDriver(int driverid)
    {
        // The same session guard as the save, returning "SE" before any delete is attempted.
        if (Session["UserId"] == null) return "SE";
        objdal = new NsCAPDAL.CAPStoresDAL();
        return objdal.DeleteDriver(driverid);
    }
    /// <summary>
    /// HTML-encodes the value and turns apostrophes into &amp;#39;. Every value lands inside
    /// single-quoted attributes or cell text, and a raw apostrophe would end an attribute early.
    /// </summary>
    private static string Encode(string value)
    {
        return HttpUtility.HtmlEncode(value).Replace("'", "&#39;");
    }
}
