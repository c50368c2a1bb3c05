/*
 * Builds the transport reports for one page. On the first load it fills the route, start point,
 * vehicle, halt and department drop-downs. Its [AjaxMethod] methods are called from client script,
 * and each one queries CAPStoresDAL and returns one HTML string of report tables. Every report
 * follows the same path: fetch the data, check that it came back, write the header rows, then loop
 * over the rows. Each row's text cells are encoded, and its commit, paid and balance amounts are
 * added into the shared _subTotal fields, followed by the total rows and the utility buttons. A
 * null result gives an error span, and most reports give a "No data found" span when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using NsCAPComponents;
using System.Data;
using Ajax;
using System.Text;

public partial class Transport_routestudents : System.Web.UI.Page
{
    #region Private Declarations ...
    /// <summary>
    /// Used by Page_Load for the route list and by ShowTransportStaff for the staff table. Each use
    /// assigns a new instance first, so no state carries over between calls through this field.
    /// </summary>
    CAPStoresDAL objDAL;
    /// <summary>
    /// Assigned a new instance at the start of every report method, and in Page_Load before the
    /// vehicle and halt lists are loaded.
    /// </summary>
    CAPStoresDAL objStores;
    /// <summary>
    /// Running sums of the Amount, AmountPaid and BalanceAmount columns for the block being
    /// written. They are fields rather than locals so that AppendDetails can add to them while
    /// ShowClassReport prints and clears them. Every report resets them before it starts summing.
    /// </summary>
    double _subTotalCommit;
    double _subTotalPaid;
    double _subTotalBalance;

    #endregion
    /// <summary>
    /// Runs on every request, but the drop-downs are filled only on the first request. On a
    /// postback the lists are left as they are, so the user's selection is not replaced.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with the Ajax library so that client script can call the
        // methods marked [AjaxMethod]. It sits outside the IsPostBack check, so it runs on
        // postbacks too.
        Ajax.Utility.RegisterTypeForAjax(typeof(Transport_routestudents));
        if (!IsPostBack)
        {

            objDAL = new CAPStoresDAL();
            // One table serves two drop-downs: RouteId and RouteNo for the route list, and
            // startpointid and startpoint for the start point list.
            DataTable dt = objDAL.GetRoutesList();

            if (dt != null)
            {
                DataView dataView = dt.DefaultView;
                // ToTable(true, ...) keeps one row for each distinct startpointid/startpoint pair,
                // so two routes that both start at point 5 give a single entry. It is built before
                // the placeholder row is inserted into dt, so the start point list never receives
                // that row's empty start columns.
                DataTable dt2 = dataView.ToTable(true, "startpointid", "startpoint");

                // Adds a placeholder row with value 0 at index 0, so the first item means that no
                // route is chosen. NewRow leaves the row's other columns null.
                DataRow nRow = dt.NewRow();
                nRow["RouteId"] = 0;
                nRow["RouteNo"] = "-Select-";
                dt.Rows.InsertAt(nRow, 0);

                ddlRoute.DataTextField = "RouteNo";
                ddlRoute.DataValueField = "RouteId";
                ddlRoute.DataSource = dt;
                ddlRoute.DataBind();


                ddlstartpoint.DataTextField = "startpoint";
                ddlstartpoint.DataValueField = "startpointid";
                ddlstartpoint.DataSource = dt2;
                ddlstartpoint.DataBind();
                // Inserted after DataBind because binding replaces the item list. An item added
                // before the bind would be cleared.
                ddlstartpoint.Items.Insert(0, new ListItem("-Select-", "0"));
            }

            objStores = new CAPStoresDAL();

            // The vehicle and halt lists follow the same pattern: a placeholder row with value "0"
            // is inserted at index 0 before binding.
            DataTable vdt = objStores.GetVehiclesList();
            DataRow vrow = vdt.NewRow();
            vrow["VehicleId"] = "0";
            vrow["RegistrationNumber"] = "-Select-";
            vdt.Rows.InsertAt(vrow, 0);

            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataSource = vdt;
            ddlVehicle.DataBind();

            DataTable hdt = objStores.GetHaltNames();
            DataRow hRow = hdt.NewRow();
            hRow["HaltId"] = "0";
            // Labelled -All- rather than -Select-, with value 0, so the first halt item is the one
            // that is not a specific halt.
            hRow["HaltName"] = "-All-";
            hdt.Rows.InsertAt(hRow, 0);

            ddlHalt.DataTextField = "HaltName";
            ddlHalt.DataValueField = "HaltId";
            ddlHalt.DataSource = hdt;
            ddlHalt.DataBind();
            // Changing the halt calls the client-side function _onCancelClick.
            ddlHalt.Attributes.Add("onchange", "_onCancelClick()");
            #region New Dept...

            CAPAdminDAL _objadmindal = new CAPAdminDAL();
            ddldept.DataTextField = "departmentname";
            ddldept.DataValueField = "departmentid";
            // The department list is bound first and its -All- item is inserted afterwards, for
            // the same reason as the start point list.
            ddldept.DataSource = _objadmindal.GetDepartments(0);
            ddldept.DataBind();
            ddldept.Items.Insert(0, new ListItem("-All-", "0"));
            // The body element belongs to the master page, so it is looked up there by id and
            // cast. The master page must provide an HtmlGenericControl with id MasterBody; if it
            // does not, the cast or the Attributes call throws.
            HtmlGenericControl ctl = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            // Runs the client function _onBodyLoad when the page body loads.
            ctl.Attributes.Add("onload", "_onBodyLoad()");
            #endregion

        }
    }
    /// <summary>
    /// Lists transport students grouped by branch and semester. The DataSet is read by position:
    /// table 0 holds branches (BranchId, Branch), table 1 holds semesters (SemesterId,
    /// SemesterName), and table 2 holds one row per student with both ids and the amounts.
    /// Semesters form the outer loop, so two semesters and branches A and B give the blocks A/sem1,
    /// B/sem1, A/sem2, B/sem2. Any pair with no students is skipped.
    /// </summary>
    [AjaxMethod]
    public string ShowClassReport(int courseId, int branchId, int semesterId)
    {
        StringBuilder sb = new StringBuilder();

        objStores = new CAPStoresDAL();
        // A null DataSet is reported as a database error. A DataSet with fewer than three tables
        // throws at the indexing below.
        DataSet ds = objStores.GetTransportStudents(courseId, branchId, semesterId);
        if (ds != null)
        {
            DataTable dtClass = ds.Tables[0];

            DataTable dtSemester = ds.Tables[1];

            DataTable dtDetails = ds.Tables[2];
            // Serial number shared by every block. AppendDetails advances it by ref, so the
            // numbering runs 1, 2, 3 across the whole report instead of restarting in each block.
            int i = 1;
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table cellspacing='0' cellpadding='2' width=95%' border='1' style='border-collapse:collapse'>");
            sb.Append("<tr><td>");
            sb.Append(General.ReportHead("STUDENTS LIST"));
            sb.Append("</td></tr>");
            sb.Append("<tr><td>");

            sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            // Two header rows: the first puts one caption over the three amount columns. The
            // second leaves eight blank cells, so Commit, Paid and Balance sit over the last three
            // of the eleven columns each data row has.
            sb.Append("<tr class='reportHeading2WithBackground' align='left'>");
            sb.Append("<td class='cellBorder'>Sl.No</td><td class='cellBorder'>Roll.No</td><td class='cellBorder'>Name</td>");
            sb.Append("<td class='cellBorder'>Student</br>Mobile</td><td class='cellBorder'>Parent</br>Mobile</td>");
            sb.Append("<td class='cellBorder'>Route</td><td class='cellBorder'>Vehicle</td><td class='cellBorder'>Halt</td>");
            sb.Append("<td colspan='3' align='center' class='cellBorder'>Amount Details</td>");
            sb.Append("</tr>");
            sb.Append("<tr class='reportHeading2WithBackground' align='left'>");
            sb.Append("<td colspan='8' class='cellBorder'>&nbsp;</td>");
            sb.Append("<td align='center' class='cellBorder'>Commit</td>");
            sb.Append("<td align='center' class='cellBorder'>Paid</td>");
            sb.Append("<td align='center' class='cellBorder'>Balance</td>");
            sb.Append("</tr>");
            // Local sums for the whole report, built from each block's subtotal.
            double _grandCommit = 0;
            double _grandPaid = 0;
            double _grandBalance = 0;
            foreach (DataRow dr in dtSemester.Rows)
            {
                // Zeroed before each semester; with branches present, each branch's sums are also
                // moved to the grand total and zeroed after its Sub Total line, so branch A at 100
                // and branch B at 50 print 100 and then 50.
                _subTotalCommit = 0;
                _subTotalPaid = 0;
                _subTotalBalance = 0;

                // When there are no branch rows, students are grouped by semester alone.
                if (dtClass.Rows.Count > 0)
                {
                    foreach (DataRow drClass in dtClass.Rows)
                    {
                        // DataTable.Select takes a filter expression built from the ids. For
                        // example, BranchId 3 and SemesterId 2 give "BranchId=3 And SemesterId=2".
                        // The values are inserted as written, so both ids are expected to be
                        // numeric.
                        DataRow[] arrDR = dtDetails.Select("BranchId=" + drClass["BranchId"].ToString() + " And SemesterId=" + dr["SemesterId"].ToString());
                        if (arrDR.Length > 0)
                        {
                            sb.Append("<tr class='reportHeading2WithBackground'><td colspan='11' align='left'>Branch/Semester : " + HtmlText(drClass["Branch"]) + ", " + HtmlText(dr["SemesterName"]) + "</td></tr>");
                            // AppendDetails returns the rows and also adds to the subtotal fields,
                            // so the Sub Total row must be written after this call.
                            sb.Append(AppendDetails(arrDR, ref i));
                            sb.Append("<tr class='reportHeading2WithBackground'>");
                            sb.Append("<td colspan='8' class='cellBorder' align='right'>Sub Total</td>");
                            // The "#.00" format drops a zero integer part: 0 prints as .00 and
                            // 1234.5 prints as 1234.50.
                            sb.Append("<td align='right' class='cellBorder'>" + _subTotalCommit.ToString("#.00") + "</td>");
                            sb.Append("<td align='right' class='cellBorder'>" + _subTotalPaid.ToString("#.00") + "</td>");
                            sb.Append("<td align='right' class='cellBorder'>" + _subTotalBalance.ToString("#.00") + "</td>");
                            sb.Append("</tr>");
                            // Moves this block's sums into the grand totals and clears them. The
                            // next branch then starts from zero, and the addition after the branch
                            // loop adds nothing more.
                            _grandCommit += _subTotalCommit; _grandPaid += _subTotalPaid; _grandBalance += _subTotalBalance;
                            _subTotalCommit = 0; _subTotalPaid = 0; _subTotalBalance = 0;
                        }

                    }
                }
                else
                {
                    // Filter on the semester only, e.g. "SemesterId=2".
                    DataRow[] arrDR = dtDetails.Select("SemesterId=" + dr["SemesterId"].ToString());
                    if (arrDR.Length > 0)
                    {
                        sb.Append("<tr class='reportHeading2WithBackground'><td colspan='11'>" + HtmlText(dr["SemesterName"]) + "</td></tr>");
                        // Fills the subtotal fields that were cleared at the top of this
                        // semester's iteration.
                        sb.Append(AppendDetails(arrDR, ref i));
                        sb.Append("<tr class='reportHeading2WithBackground'>");
                        sb.Append("<td colspan='8' class='cellBorder' align='right'>Sub Total</td>");
                        sb.Append("<td align='right' class='cellBorder'>" + _subTotalCommit.ToString("#.00") + "</td>");
                        sb.Append("<td align='right' class='cellBorder'>" + _subTotalPaid.ToString("#.00") + "</td>");
                        sb.Append("<td align='right' class='cellBorder'>" + _subTotalBalance.ToString("#.00") + "</td>");
                        sb.Append("</tr>");
                    }

                }
                // Added after the branch loop: the semester's sums when it has no branches (the
                // branch sums were already added and zeroed above).
                _grandCommit += _subTotalCommit;
                _grandPaid += _subTotalPaid;
                _grandBalance += _subTotalBalance;
            }
            // The Grand Total row is written only when the committed amounts add up to more than
            // zero. A report with no rows, or one where every commit amount is zero, ends without
            // it.
            if (_grandCommit > 0)
            {
                sb.Append("<tr class='reportHeading2WithBackground'>");
                sb.Append("<td colspan='8' class='cellBorder' align='right'>Grand Total</td>");
                sb.Append("<td align='right' class='cellBorder'>" + _grandCommit.ToString("#.00") + "</td>");
                sb.Append("<td align='right' class='cellBorder'>" + _grandPaid.ToString("#.00") + "</td>");
                sb.Append("<td align='right' class='cellBorder'>" + _grandBalance.ToString("#.00") + "</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table></td></tr></table>");
            sb.Append("</div>");
            // Adds the shared utility buttons, wired to the client function _onCancelClick.
            sb.Append("</br>" + General.AppendUtilityButtons(true, "_onCancelClick()"));

        }
        else {
            // Reached only when the DataSet is null.
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Writes one eleven-cell row per student. It also adds each row's amounts to the three
    /// subtotal fields and advances SerialNo. For rows of 100/60/40 and 50/50/0, the fields grow by
    /// 150, 110 and 40, and SerialNo grows by 2. It never clears the fields, so the caller must
    /// reset them before each block.
    /// </summary>
    string AppendDetails(DataRow[] arrDRow, ref int SerialNo)
    {
        StringBuilder sbuild = new StringBuilder();
        foreach (DataRow dr in arrDRow)
        {
            sbuild.Append("<tr align='left'><td class='cellBorder'>" + SerialNo + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["RollNo"]) + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["StudentName"]) + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["mobilenumber"]) + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["fathermobilenumber"]) + ", " + HtmlText(dr["mothermobilenumber"]) + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["RouteNo"]) + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["VehicleNo"]) + "</td>");
            sbuild.Append("<td class='cellBorder'>" + HtmlText(dr["Halt"]) + "</td>");
            // The "0.00" format keeps the leading zero: 0 prints as 0.00 and 12.5 prints as 12.50.
            sbuild.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["Amount"]) + "</td>");
            sbuild.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["AmountPaid"]) + "</td>");
            sbuild.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["BalanceAmount"]) + "</td>");

            _subTotalCommit += Convert.ToDouble(dr["Amount"]);
            _subTotalPaid += Convert.ToDouble(dr["AmountPaid"]);
            _subTotalBalance += Convert.ToDouble(dr["BalanceAmount"]);
            SerialNo = SerialNo + 1;
        }
        return sbuild.ToString();
    }
    /// <summary>
    /// Every text cell passes through here. Convert.ToString turns null and DBNull into an empty
    /// string, and HtmlEncode escapes characters such as &lt;, &gt; and &amp;, so a value like
    /// A&lt;B is shown as text and not read as markup.
    /// </summary>
    private static string HtmlText(object value)
    {
        return HttpUtility.HtmlEncode(Convert.ToString(value));
    }
    /// <summary>
    /// Lists the students and employees for one route or one starting point. searchby selects the
    /// mode: "R" titles the report by route, and any other single character titles it by starting
    /// point. routeNo appears only in the titles, while routeId and the parsed character go to the
    /// query.
    /// </summary>
    [AjaxMethod]
    public string ShowRouteReport(int routeId, string routeNo,string searchby)
    {
        StringBuilder sb = new StringBuilder();

        objStores = new CAPStoresDAL();
        // char.Parse needs a string of exactly one character, so "R" becomes 'R'. An empty or
        // longer string throws FormatException, and null throws ArgumentNullException.
        DataSet ds = objStores.GetTransportStudentsByRoute(routeId, char.Parse(searchby));
        DataTable dtStudent = null, dtEmployee = null;

        if (ds != null)
        {
            // Only a DataSet with exactly two tables is used: table 0 holds students and table 1
            // holds employees. Any other shape leaves dtStudent null and leads to the error
            // message. This also means dtEmployee is always set whenever dtStudent is.
            if (ds.Tables.Count == 2)
            {
                dtStudent = ds.Tables[0];
                dtEmployee = ds.Tables[1];
            }
        }
        if (dtStudent != null)
        {
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellspacing='0' cellpadding='2' border='1' style='border-collapse:collapse'>");
            // Only the title changes with the mode; the columns are the same either way.
            if (searchby == "R")
            {
                sb.Append("<tr><td>" + General.ReportHead("STUDENTS LIST FOR ROUTE (" + HtmlText(routeNo) + ")") + "</td></tr>");
            }
            else
            {
                sb.Append("<tr><td>" + General.ReportHead("STUDENTS LIST FOR STARTING POINT (" + HtmlText(routeNo) + ")") + "</td></tr>");
            }
            sb.Append("<tr><td>");

            sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr class='reportHeading2WithBackground' align='left'>");
            sb.Append("<td class='cellBorder'>Sl.No</td><td class='cellBorder'>Roll.No</td><td class='cellBorder'>Name</td>");
            sb.Append("<td class='cellBorder'>Student</br>Mobile</td><td class='cellBorder'>Parent</br>Mobile</td>");
            sb.Append("<td class='cellBorder'>Semester/Branch</td><td class='cellBorder'>Vehicle</td><td class='cellBorder'>Halt</td><td colspan='3' class='cellBorder' align='center'>Amount Details</td></tr>");
            sb.Append("<tr class='reportHeading2WithBackground'><td colspan='8' class='cellBorder'>&nbsp;</td>");
            sb.Append("<td class='cellBorder'>Commit</td><td class='cellBorder'>Paid</td><td class='cellBorder'>Balance</td></tr>");
            int j = 1;
            // Reset here because this report sums straight into the shared fields without
            // AppendDetails.
            _subTotalCommit = 0;
            _subTotalPaid = 0;
            _subTotalBalance = 0;

            // The row count check comes after the header is started, so the "No data found" span
            // is appended after the opening div and table tags.
            if (dtStudent.Rows.Count > 0 || dtEmployee.Rows.Count > 0)
            {
                foreach (DataRow dr in dtStudent.Rows)
                {
                    sb.Append("<tr align='left'>");
                    sb.Append("<td class='cellBorder'>" + j + "</td><td class='cellBorder'>" + HtmlText(dr["RollNo"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["StudentName"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["mobilenumber"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["fathermobilenumber"]) + ", " + HtmlText(dr["mothermobilenumber"]) + "</td>");
                    // The branch part is added only when Branch is not empty, so a row shows "Sem
                    // 3/CSE" or just "Sem 3".
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["SemesterName"]) + (dr["Branch"].ToString() != "" ? "/" + HtmlText(dr["Branch"]) : "") + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["VehicleNo"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["Halt"]) + "</td>");
                    sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", dr["Amount"]) + "</td>");
                    sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", dr["AmountPaid"]) + "</td>");
                    sb.Append("<td class='cellBorder' align='right' >" + string.Format("{0:0.00}", dr["BalanceAmount"]) + "</td>");
                    sb.Append("</tr>");
                    _subTotalCommit += Convert.ToDouble(dr["Amount"]);
                    _subTotalPaid += Convert.ToDouble(dr["AmountPaid"]);
                    _subTotalBalance += Convert.ToDouble(dr["BalanceAmount"]);
                    j++;
                }
                // A route has only one group, so the one total row is labelled Grand Total. It is
                // left out when the committed amounts add up to zero.
                if (_subTotalCommit > 0)
                {
                    sb.Append("<tr class='reportHeading2WithBackground'>");
                    sb.Append("<td align='right' class='cellBorder' colspan='8'>Grand Total</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + _subTotalCommit.ToString("#.00") + "</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + _subTotalPaid.ToString("#.00") + "</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + _subTotalBalance.ToString("#.00") + "</td>");
                    sb.Append("</tr>");

                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("<tr><td class='reportHeading1'>EMPLOYEES LIST FOR ROUTE (" + HtmlText(routeNo) + ")</td></tr>");
                sb.Append("<tr><td>");

                sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sb.Append("<tr class='reportHeading2WithBackground' align='left'>");
                sb.Append("<td class='cellBorder'>Sl.No.</td>");
                sb.Append("<td class='cellBorder'>Employee Code</td>");
                sb.Append("<td class='cellBorder'>Employee Name</td>");
                sb.Append("<td class='cellBorder'>Mobile</td>");
                sb.Append("<td class='cellBorder'>Designation/Dept</td>");
                sb.Append("<td class='cellBorder'>Halt No</td>");
                sb.Append("<td class='cellBorder'>Vehicle No</td>");
                sb.Append("</tr>");
                // Employee numbering restarts at 1, separate from the student count.
                j = 1;
                // The report is written when students or employees ride the route, so the employee
                // rows show even when no student does; "No data found" means neither rides it.
                if (dtEmployee.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtEmployee.Rows)
                    {
                        sb.Append("<tr align='left'>");
                        sb.Append("<td class='cellBorder'>" + j + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["EmployeeCode"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["EmployeeName"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["cellphone"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["Designation"]) + "/" + HtmlText(dr["DepartmentCode"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["Halt"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["VehicleNo"]) + "</td>");
                        sb.Append("</tr>");
                        j++;
                    }
                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("</div><br/>");
                // The buttons follow the closed div, the same as in the other reports.
                sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));

            }
            else
            {
                // Reached when both tables came back with no rows.
                sb.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Lists the riders of one vehicle with the same layout as the route report. The student table
    /// shows Route where the route report shows Vehicle, and the employee table shows Route and
    /// Halt. vehicleNo is used only in the titles.
    /// </summary>
    [AjaxMethod]
    public string ShowVehicleReport(int vehicleId, string vehicleNo)
    {
        StringBuilder sb = new StringBuilder();

        objStores = new CAPStoresDAL();
        // This query takes one argument, and its result is read with the same two-table check as
        // the route report.
        DataSet ds = objStores.GetTransportStudents(vehicleId);
        DataTable dtStudent = null, dtEmployee = null;

        if (ds != null)
        {
            if (ds.Tables.Count == 2)
            {
                dtStudent = ds.Tables[0];
                dtEmployee = ds.Tables[1];
            }
        }
        if (dtStudent != null)
        {
            // dtEmployee is set whenever dtStudent is, so it can be read here. The report is
            // written if either list has rows.
            if (dtStudent.Rows.Count > 0 || dtEmployee.Rows.Count > 0)
            {

                sb.Append("<div id='tblReport' style='background-color:White'>");
                sb.Append("<table  border='1' width='95%' style='border-collapse:collapse'>");
                sb.Append("<tr><td>" + General.ReportHead("STUDENTS LIST FOR VEHICLE (" + HtmlText(vehicleNo) + ")") + "</td></tr>");
                sb.Append("<tr><td>");

                sb.Append("<table width='100%' border='1' cellspacing='0'>");
                sb.Append("<tr class='reportHeading2WithBackground' align='left'><td class='cellBorder'>Sl.No</td><td class='cellBorder'>Roll.No</td><td class='cellBorder'>Name</td>");
                sb.Append("<td class='cellBorder'>Student</br>Mobile</td><td class='cellBorder'>Parent</br>Mobile</td>");
                sb.Append("<td class='cellBorder'>Semester/Branch</td><td class='cellBorder'>Route</td><td class='cellBorder'>Halt</td><td colspan='3' class='cellBorder' align='center'>Amount Details</td></tr>");
                sb.Append("<tr class='reportHeading2WithBackground'><td colspan='8' align='center' class='cellBorder'>&nbsp;</td><td class='cellBorder'>Commit</td><td class='cellBorder'>Paid</td><td class='cellBorder'>Balance</td></tr>");
                int j = 1;
                // Reset before the student loop because these fields may still hold an earlier
                // report's sums.
                _subTotalCommit = 0;
                _subTotalPaid = 0;
                _subTotalBalance = 0;
                foreach (DataRow dr in dtStudent.Rows)
                {
                    sb.Append("<tr align='left'>");
                    sb.Append("<td class='cellBorder'>" + j + "</td><td class='cellBorder'>" + HtmlText(dr["RollNo"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["StudentName"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["mobilenumber"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["fathermobilenumber"]) + ", " + HtmlText(dr["mothermobilenumber"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["SemesterName"]) + (dr["Branch"].ToString() != "" ? "/" + HtmlText(dr["Branch"]) : "") + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["RouteNo"]) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HtmlText(dr["Halt"]) + "</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["Amount"]) + "</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["AmountPaid"]) + "</td>");
                    sb.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["BalanceAmount"]) + "</td>");

                    sb.Append("</tr>");
                    _subTotalCommit += Convert.ToDouble(dr["Amount"]);
                    _subTotalPaid += Convert.ToDouble(dr["AmountPaid"]);
                    _subTotalBalance += Convert.ToDouble(dr["BalanceAmount"]);
                    j++;
                }
                // Unlike the route report, the Grand Total row here is written whenever the report
                // is. With no students it shows .00 in each amount column.
                sb.Append("<tr class='reportHeading2WithBackground'>");
                sb.Append("<td align='right' class='cellBorder' colspan='8'>Grand Total</td>");
                sb.Append("<td align='right' class='cellBorder'>" + _subTotalCommit.ToString("#.00") + "</td>");
                sb.Append("<td align='right' class='cellBorder'>" + _subTotalPaid.ToString("#.00") + "</td>");
                sb.Append("<td align='right' class='cellBorder'>" + _subTotalBalance.ToString("#.00") + "</td>");
                sb.Append("</tr>");

                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("<tr><td class='reportHeading1'>EMPLOYEES LIST FOR VEHICLE (" + HtmlText(vehicleNo) + ")</td></tr>");
                sb.Append("<tr><td>");

                sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sb.Append("<tr class='reportHeading2WithBackground' align='left'>");
                sb.Append("<td class='cellBorder'>Sl.No.</td>");
                sb.Append("<td class='cellBorder'>Employee Code</td>");
                sb.Append("<td class='cellBorder'>Employee Name</td>");
                sb.Append("<td class='cellBorder'>Mobile</td>");
                sb.Append("<td class='cellBorder'>Designation/Dept</td>");
                sb.Append("<td class='cellBorder'>Route</td>");
                sb.Append("<td class='cellBorder'>Halt</td>");
                sb.Append("</tr>");
                // Employee numbering restarts at 1.
                j = 1;
                if (dtEmployee.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtEmployee.Rows)
                    {
                        sb.Append("<tr align='left'>");
                        sb.Append("<td class='cellBorder'>" + j + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["EmployeeCode"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["EmployeeName"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["cellphone"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["Designation"]) + "/" + HtmlText(dr["DepartmentCode"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["RouteNo"]) + "</td>");
                        sb.Append("<td class='cellBorder'>" + HtmlText(dr["Halt"]) + "</td>");
                        sb.Append("</tr>");
                        j++;
                    }
                }
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("</div><br/>");
                sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));

            }
            else
            {
                sb.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Lists students and employees halt by halt. arrHaltId and arrHalt are parallel arrays:
    /// arrHalt[i] is the display name for arrHaltId[i], so arrHalt needs at least as many items.
    /// haltId goes to the query, and the arrays decide which halts get a block and in what order.
    /// Rows whose HaltId is not in arrHaltId are not shown.
    /// </summary>
    [AjaxMethod]
    public string ShowHaltReport(int haltId, int[] arrHaltId, string[] arrHalt)
    {
        StringBuilder sb = new StringBuilder();
        objStores = new CAPStoresDAL();
        DataSet ds = objStores.GetTransportStudentsByHalt(haltId);
        DataTable dtStudent = null, dtEmployee = null;
        if (ds != null)
        {
            if (ds.Tables.Count == 2)
            {
                dtStudent = ds.Tables[0];
                dtEmployee = ds.Tables[1];
            }
        }
        // j is not reset per halt for students, so student numbering continues across halts. The
        // employee blocks number their rows with their own counter k, from 1.
        int j = 1;
        double _totalCommit = 0;
        double _totalPaid = 0;
        double _totalBalance = 0;
        if (dtStudent != null)
        {
            // The two-table check above ensures that dtEmployee is not null here.
            if (dtStudent.Rows.Count > 0 || dtEmployee.Rows.Count > 0)
            {

                sb.Append("<div id='tblReport' style='background-color:White'>");
                sb.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
                sb.Append("<tr><td>" + General.ReportHead("TRANSPORT LIST") + "</td></tr>");

                // Blocks follow the order of arrHaltId, not the order of the query rows.
                for (int i = 0; i < arrHaltId.Length; i++)
                {
                    // Filters both tables by the same halt, e.g. "HaltId=7". The same student can
                    // appear twice only if arrHaltId repeats an id.
                    DataRow[] arrDR = dtStudent.Select("HaltId=" + arrHaltId[i]);
                    DataRow[] arrDREmp = dtEmployee.Select("HaltId=" + arrHaltId[i]);
                    // A halt with neither students nor employees gets no heading at all.
                    if (arrDR.Length > 0 || arrDREmp.Length > 0)
                    {
                        sb.Append("<tr class='cellBorder'><td><b>" + HtmlText(arrHalt[i]) + " Student List</b></td></tr>");
                    }
                    if (arrDR.Length > 0)
                    {
                        // Cleared for each halt so that each halt's total covers only its own
                        // rows.
                        _subTotalCommit = 0;
                        _subTotalPaid = 0;
                        _subTotalBalance = 0;

                        sb.Append("<tr><td valign='top'>");


                        sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                        sb.Append("<tr class='reportHeading2WithBackground' align='left'><td class='cellBorder'>Sl.No</td><td class='cellBorder'>Roll.No</td><td class='cellBorder'>Name</td>");
                        sb.Append("<td class='cellBorder'>Studen</br>Mobile</td><td class='cellBorder'>Parent</br>Mobile</td>");
                        sb.Append("<td class='cellBorder'>Semester/Branch</td><td class='cellBorder'>Route</td><td class='cellBorder'>Vehicle</td><td colspan='3' class='cellBorder' align='center'>Amount Details</td></tr>");
                        sb.Append("<tr class='reportHeading2WithBackground'><td colspan='8' class='cellBorder'>&nbsp;</td>");
                        sb.Append("<td class='cellBorder'>Commit</td><td class='cellBorder'>Paid</td><td class='cellBorder'>Balance</td></tr>");

                        foreach (DataRow dr in arrDR)
                        {
                            sb.Append("<tr align='left'>");
                            sb.Append("<td class='cellBorder'>" + j + "</td><td class='cellBorder'>" + HtmlText(dr["RollNo"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["StudentName"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["mobilenumber"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["fathermobilenumber"]) + ", " + HtmlText(dr["mothermobilenumber"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["SemesterName"]) + (dr["Branch"].ToString() != "" ? "/" + HtmlText(dr["Branch"]) : "") + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["RouteNo"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["VehicleNo"]) + "</td>");
                            sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", dr["Amount"]) + "</td>");
                            sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", dr["AmountPaid"]) + "</td>");
                            sb.Append("<td class='cellBorder' align='right'>" + string.Format("{0:0.00}", dr["BalanceAmount"]) + "</td>");

                            sb.Append("</tr>");
                            _subTotalCommit += Convert.ToDouble(dr["Amount"]);
                            _subTotalPaid += Convert.ToDouble(dr["AmountPaid"]);
                            _subTotalBalance += Convert.ToDouble(dr["BalanceAmount"]);
                            j++;
                        }

                        // The halt total row appears only when the halt's committed sum is above
                        // zero, and only then are its sums added into the running totals.
                        if (_subTotalCommit > 0)
                        {
                            _totalCommit += _subTotalCommit;
                            _totalPaid += _subTotalPaid;
                            _totalBalance += _subTotalBalance;
                            sb.Append("<tr class='reportHeading2WithBackground'>");
                            sb.Append("<td align='right' class='cellBorder' colspan='8'>" + HtmlText(arrHalt[i]) + " Total</td>");
                            sb.Append("<td align='right' class='cellBorder'>" + _subTotalCommit.ToString("#.00") + "</td>");
                            sb.Append("<td align='right' class='cellBorder'>" + _subTotalPaid.ToString("#.00") + "</td>");
                            sb.Append("<td align='right' class='cellBorder'>" + _subTotalBalance.ToString("#.00") + "</td>");
                            sb.Append("</tr>");

                        }
                        sb.Append("</table>");
                        sb.Append("</td></tr>");
                    }
                    if (arrDREmp.Length > 0)
                    {
                        // The employee block follows the student block under the same halt
                        // heading, and it appears even when the halt has no students.
                        sb.Append("<tr><td class='reportHeading2'>Employees </td></tr>");

                        sb.Append("<tr><td valign='top'>");

                        sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                        sb.Append("<tr class='reportHeading2WithBackground' align='left'>");
                        sb.Append("<td class='cellBorder'>Sl.No.</td>");
                        sb.Append("<td class='cellBorder'>Employee Code</td>");
                        sb.Append("<td class='cellBorder'>Employee Name</td>");
                        sb.Append("<td class='cellBorder'>Mobile</td>");
                        sb.Append("<td class='cellBorder'>Designation/Dept</td>");
                        sb.Append("<td class='cellBorder'>Route</td>");
                        sb.Append("<td class='cellBorder'>Vehicle </td>");
                        sb.Append("</tr>");
                        // Employee numbering restarts at 1 for each halt, while the student
                        // counter j carries on.
                        int k = 1;
                        foreach (DataRow dr in arrDREmp)
                        {
                            sb.Append("<tr align='left'>");
                            sb.Append("<td class='cellBorder'>" + k + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["EmployeeCode"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["EmployeeName"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["cellphone"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["Designation"]) + "/" + HtmlText(dr["DepartmentCode"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["RouteNo"]) + "</td>");
                            sb.Append("<td class='cellBorder'>" + HtmlText(dr["VehicleNo"]) + "</td>");
                            sb.Append("</tr>");
                            k++;
                        }
                        sb.Append("</table>");
                        sb.Append("</td></tr>");
                    }
                }
                // Closes the outer table that holds every halt block.
                sb.Append("</table>");
                sb.Append("</div><br/>");
                sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));

            }
            else
            {
                sb.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Lists transport staff grouped by department. arrdeptid and arrdeptname are parallel arrays:
    /// each id that has rows gets a heading with the name at the same index, followed by its rows
    /// in the order Select returns them. deptid goes to the query, and staff whose department is
    /// not in arrdeptid are not listed.
    /// </summary>
    [AjaxMethod]
    public string ShowTransportStaff(int deptid, int[] arrdeptid, string[] arrdeptname)
    {
        StringBuilder sbt = new StringBuilder();
        objDAL = new CAPStoresDAL();

        // A single table is expected. A null result gives the error span, and zero rows gives "No
        // data found".
        DataTable dt = objDAL.GetTransportStaff(deptid);
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {

                sbt.Append("<div id='tblReport' style='background-color:White;'>");
                sbt.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                sbt.Append("<tr><td align='center'>" + General.ReportHead("TRANSPORT STAFF LIST") + "</td></tr>");
                sbt.Append("<tr><td valign='top'>");

                sbt.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sbt.Append("<tr class='reportHeading2WithBackground'>");
                sbt.Append("<td class='headcellBorder' align='center'>S.No</td>");
                sbt.Append("<td class='headcellBorder' align='left'>Employee Name</td>");
                sbt.Append("<td class='headcellBorder' align='left'>Designation</td>");
                sbt.Append("<td class='headcellBorder' align='center'>Contact.No</td>");
                sbt.Append("<td class='headcellBorder' align='center'>Vehicle.No</td>");
                sbt.Append("<td class='headcellBorder' align='center'>Reg.Date</td>");
                sbt.Append("<td class='headcellBorder' align='left'>Route</td>");
                sbt.Append("<td class='headcellBorder' align='left'>Stage</td>");
                sbt.Append("</tr>");
                // The serial number runs on across departments, so two departments with 3 and 2
                // staff are numbered 1 to 5.
                int j = 1;
                for (int i = 0; i < arrdeptid.Length; i++)
                {
                    // Filter on one department, e.g. "departmentid=4". The id is an int, so the
                    // expression always holds a plain number.
                    DataRow[] arrDR = dt.Select("departmentid=" + arrdeptid[i]);
                    if (arrDR.Length > 0)
                    {
                        // Department heading row spanning all eight columns.
                        sbt.Append("<tr><td align='left' class='cellBorder' colspan='8'><b>Department:&nbsp;" + HtmlText(arrdeptname[i]) + "</b></td></tr>");

                        foreach (DataRow dr in arrDR)
                        {
                            sbt.Append("<tr >");
                            sbt.Append("<td class='cellBorder' align='center'>" + j + "</td>");
                            sbt.Append("<td class='cellBorder' align='left'>" + HtmlText(dr["employeename"]) + "</td>");
                            sbt.Append("<td class='cellBorder' align='left'>" + HtmlText(dr["designation"]) + "</td>");
                            sbt.Append("<td class='cellBorder' align='center'>" + HtmlText(dr["cellphone"]) + "</td>");
                            sbt.Append("<td class='cellBorder' align='center'>" + HtmlText(dr["VehicleNo"]) + "</td>");
                            // doj goes through Convert.ToString, so a date value prints in the
                            // server culture's default date and time format.
                            sbt.Append("<td class='cellBorder' align='center'>" + HtmlText(dr["doj"]) + "</td>");
                            sbt.Append("<td class='cellBorder' align='left'>" + HtmlText(dr["routeno"]) + "</td>");
                            sbt.Append("<td class='cellBorder' align='left'>" + HtmlText(dr["Halt"]) + "</td>");
                            sbt.Append("</tr>");
                            j++;
                        }
                    }
                }
                sbt.Append("</table>");
                sbt.Append("</td></tr>");
                sbt.Append("</table>");
                sbt.Append("</div><br/>");
                // Same closing buttons as the other reports.
                sbt.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));

            }
            else
            {
                sbt.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            // This report's message for a null table differs from the database error text used by
            // the other reports.
            sbt.Append("<span class='style24'>Error while getting details</span>");
        }
        return sbt.ToString();
    }
}
