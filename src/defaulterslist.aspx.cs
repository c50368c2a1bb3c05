/*
 * Builds the transport defaulters report page. On the first load it fills the vehicle and route
 * drop-downs. Three Ajax-registered methods return finished HTML tables of students with dues: one
 * grouped by semester and branch, one filtered by route and one filtered by vehicle. Each report
 * method fetches its rows through a new CAPStoresDAL instance, HTML-encodes the text columns,
 * formats the money columns and ends with a totals row built from the _totalAmount and _totalPaid
 * fields. The class report hands row rendering and the running totals to AppendDetails, sharing
 * those fields and a serial number passed by reference, while the route and vehicle reports render
 * their rows inline.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using Ajax;
using NsCAPDAL;

public partial class defaulterslist : System.Web.UI.Page
{
    /// <summary>
    /// Data access object. Page_Load creates one only on the first, non-postback load, and each
    /// report method creates its own before using it, so no method depends on an instance made by
    /// another.
    /// </summary>
    CAPStoresDAL objStores;
    /// <summary>
    /// Running sum of the Amount column over the rows rendered so far. The totals row prints it and
    /// subtracts _totalPaid from it to get the balance total.
    /// </summary>
    double _totalAmount;
    /// <summary>
    /// Running sum of AmountPaid, kept in step with _totalAmount by AppendDetails and by the route
    /// and vehicle loops.
    /// </summary>
    double _totalPaid;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the methods marked
        // [AjaxMethod] can be called from client script.
        Utility.RegisterTypeForAjax(typeof(defaulterslist));
        if (!IsPostBack)
        {
            // The master page must contain a control with ID MasterBody; if it does not, the cast
            // value is null and the Attributes call below throws.
            System.Web.UI.HtmlControls.HtmlGenericControl MasterBody
                 = (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");
            MasterBody.Attributes.Add("onload", "_onBodyLoad()");
           
            objStores = new CAPStoresDAL();
            DataTable dtVehicle = objStores.GetVehiclesList();
            // Inserts a placeholder at index 0 of the fetched table, so after binding the first
            // item reads -Select- with value 0 and the real vehicles follow in the order the data
            // layer returned them.
            DataRow drVehicle = dtVehicle.NewRow();
            drVehicle["VehicleId"] = "0";
            drVehicle["RegistrationNumber"] = "-Select-";
            dtVehicle.Rows.InsertAt(drVehicle, 0);
            ddlVehicle.DataTextField = "RegistrationNumber";
            ddlVehicle.DataValueField = "VehicleId";
            ddlVehicle.DataSource = dtVehicle;
            ddlVehicle.DataBind();

            // The same variables are reused for routes, and the placeholder row is built the same
            // way, with RouteId 0 shown as -Select-.
            dtVehicle = objStores.GetRoutesList();
            drVehicle = dtVehicle.NewRow();
            drVehicle["RouteId"] = "0";
            drVehicle["RouteNo"] = "-Select-";
            dtVehicle.Rows.InsertAt(drVehicle, 0);
            ddlRoute.DataTextField = "RouteNo";
            ddlRoute.DataValueField = "RouteId";
            ddlRoute.DataSource = dtVehicle;
            ddlRoute.DataBind();
        }
    }

    /// <summary>
    /// Returns the class-wise report HTML for the given course, branch and semester ids. The data
    /// set is read as three tables in order: branches, semesters and students. Students are grouped
    /// by semester first and then by branch, and each non-empty group gets a heading row followed
    /// by its student rows.
    /// </summary>
    [AjaxMethod]
    public string ShowClassReport(int courseId,int branchId,
            int semesterId)
    {
        StringBuilder sbReport = new StringBuilder();
        objStores = new CAPStoresDAL();

        DataSet dsReport = objStores.GetTransportDefaultersList(courseId, branchId, semesterId);
        if (dsReport != null)
        {
            // Indexes 0 to 2 must exist. A data set with fewer tables throws here and never
            // reaches the database error message.
            DataTable dtBranchList = dsReport.Tables[0];
            DataTable dtSemesterList = dsReport.Tables[1];
            DataTable dtStudentList = dsReport.Tables[2];
            // One serial number spans all groups, because AppendDetails advances it by reference.
            // For example, groups of 3 and 2 students are numbered 1-3 and then 4-5.
            int SlNo=1;
            sbReport.Append("<div id='tblReport' style='background-color:White'>");
            // The outer bordered table holds the report heading in its first row and the 12-column
            // detail table in its second.
            sbReport.Append("<table border='1' style='border-collapse:collapse;border-color:Black'>");
            sbReport.Append("<tr><td>");
            sbReport.Append(General.ReportHead("TRANSPORT DEFAULTERS LIST"));
            sbReport.Append("</td></tr>");
            sbReport.Append("<tr><td>");
            sbReport.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            sbReport.Append("<tr class='reportHeading2WithBackground' align='left'>");
            sbReport.Append("<td class='cellBorder'>Sl.No</td>");
            sbReport.Append("<td class='cellBorder'>Roll.No</td>");
            sbReport.Append("<td class='cellBorder'>Name</td>");
             sbReport.Append("<td class='cellBorder'>Student</br>Mobile</td>");
            sbReport.Append("<td class='cellBorder'>Parent</br>Mobile</td>");
            sbReport.Append("<td class='cellBorder'>Route</td>");
            sbReport.Append("<td class='cellBorder'>Vehicle</td>");
            sbReport.Append("<td class='cellBorder'>Halt</td>");
            sbReport.Append("<td class='cellBorder'>Due Year</td>");
            sbReport.Append("<td align='right' class='cellBorder'>Commit.Amt</td>");
            sbReport.Append("<td align='right' class='cellBorder'>Paid.Amt</td>");
            sbReport.Append("<td align='right' class='cellBorder'>Balance</td>");
          
            sbReport.Append("</tr>");
           // The semester order drives the output, so every branch of one semester appears before
           // the next semester starts.
           foreach (DataRow drSem in dtSemesterList.Rows)
            {
                // With no branch rows, students are grouped by semester alone. Otherwise a student
                // whose BranchId matches no branch row appears in no group.
                if (dtBranchList.Rows.Count > 0)
                {
                    foreach (DataRow drBranch in dtBranchList.Rows)
                    {
                        // The filter text is built from the row values, for example BranchId=4 And
                        // SemesterId=2, so only students matching both ids fall into this group.
                        DataRow[] drStudents = dtStudentList.Select("BranchId=" + drBranch["BranchId"].ToString()
                            + " And SemesterId=" + drSem["SemesterId"].ToString());
                        // Empty branch and semester combinations are skipped, so no heading row is
                        // printed without students under it.
                        if (drStudents.Length > 0)
                        {
                            sbReport.Append("<tr><td colspan='12' class='reportHeading2WithBackground' align='left'>Branch/Semester"
                              + HttpUtility.HtmlEncode(drBranch["Branch"].ToString()) + ", " + HttpUtility.HtmlEncode(drSem["SemesterName"].ToString()) + "</td></tr>");
                            // The returned rows are appended right after their group heading. The
                            // serial number and the total fields come back already advanced.
                            sbReport.Append(AppendDetails(drStudents, ref SlNo));                           
                        }
                    }
                }
                else
                {
                    // Without branches, the filter uses the semester id alone, e.g. SemesterId=2.
                    DataRow[] drStudents = dtStudentList.Select("SemesterId=" + drSem["SemesterId"].ToString());
                    if (drStudents.Length > 0)
                    {
                        sbReport.Append("<tr><td colspan='12'>"+HttpUtility.HtmlEncode(drSem["SemesterName"].ToString())+"</td></tr>");
                        sbReport.Append(AppendDetails(drStudents, ref SlNo));
                    }
                }            
            }
            // Nine label columns plus three money columns make up the 12 columns. Unlike the route
            // and vehicle reports, this method has no "No data found" path: with no matching
            // students, the header and this totals row still render.
            sbReport.Append("<tr class='reportHeading2WithBackground'><td align='right' colspan='9'>TOTALS</td>");
            // The format 0,0.00 groups thousands, keeps two decimals and shows at least two
            // integer digits, using the current culture's separators. For example, 12345.5 shows
            // as 12,345.50 and 5 shows as 05.00.
            sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalAmount) + "</td>");
            sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalPaid) + "</td>");
          
            // The balance total is the committed total minus the paid total, not a sum of
            // BalanceAmount. For example, rows of 1000 paid 400 and 500 paid 500 give 1,500.00,
            // 900.00 and 600.00.
            sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalAmount - _totalPaid) + "</td>");
            sbReport.Append("</table></td></tr></table>");
            sbReport.Append("</div>");
            sbReport.Append("</br>" + General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            // Reached only when the data layer returns null.
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }
    /// <summary>
    /// Renders one table row per student. As side effects, it adds each row's Amount and AmountPaid
    /// to the shared total fields and advances SerialNo by one per row, so the caller holds the
    /// next free number afterwards. An empty array returns an empty string and leaves the totals
    /// and SerialNo unchanged.
    /// </summary>
    private string AppendDetails(DataRow[] arrDRow,ref int SerialNo)
    {
        StringBuilder sbDetails = new StringBuilder();
        foreach (DataRow drStudent in arrDRow)
        {
            sbDetails.Append("<tr align='left'><td class='cellBorder'>" + SerialNo + "</td>");
            sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["RollNo"].ToString()) + "</td>");
            sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["StudentName"].ToString()) + "</td>");
            sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["mobilenumber"].ToString()) + "</td>");
            // The parent column joins the father's and mother's numbers with a comma, which is
            // printed even when either number is empty.
            sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["fathermobilenumber"].ToString()) + ", " + HttpUtility.HtmlEncode(drStudent["mothermobilenumber"].ToString()) + "</td>");
            sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["RouteNo"].ToString()) + "</td>");
            sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["VehicleNo"].ToString()) + "</td>");
             sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["Halt"].ToString()) + "</td>");
             sbDetails.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["YearName"].ToString()) + "</td>");
            // Money cells format the raw column value, and a DBNull value formats as an empty
            // cell. BalanceAmount is shown as stored and is not compared with Amount minus
            // AmountPaid.
            sbDetails.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["Amount"]) + "</td>");
            sbDetails.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["AmountPaid"]) + "</td>");
            sbDetails.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["BalanceAmount"]) + "</td>");
            sbDetails.Append("</tr>");
            _totalAmount += Convert.ToDouble(drStudent["Amount"]);
            _totalPaid += Convert.ToDouble(drStudent["AmountPaid"]);
            SerialNo++;
        }
        return sbDetails.ToString();
    }
    /// <summary>
    /// Returns the defaulters for one route as HTML. routeNo is used only in the heading, where it
    /// is HTML-encoded. Unlike the class report, this method separates an empty result (No data
    /// found) from a null one (database error).
    /// </summary>
    [AjaxMethod]
    public string ShowRouteReport(int routeId,string routeNo)
    {
        StringBuilder sbReport = new StringBuilder();
        objStores = new CAPStoresDAL();

        DataTable dtReport = objStores.GetTransportDefaultersListByRoute(routeId);
        if (dtReport != null)
        {
            if (dtReport.Rows.Count > 0)
            {
                sbReport.Append("<div id='tblReport' style='background-color:White'>");
                sbReport.Append("<table width=95%'  border='1' style='border-collapse:collapse;border-color:Black'>");
                sbReport.Append("<tr><td>" + General.ReportHead("TRANSPORT DEFAULTERS LIST FOR ROUTE (" + HttpUtility.HtmlEncode(routeNo) + ")") + "</td></tr>");
                sbReport.Append("<tr><td>");
                sbReport.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sbReport.Append("<tr class='reportHeading2WithBackground' align='left'>");
                sbReport.Append("<td class='cellBorder'>Sl.No</td>");
                sbReport.Append("<td class='cellBorder'>Roll.No</td>");
                sbReport.Append("<td class='cellBorder'>Name</td>");
                sbReport.Append("<td class='cellBorder'>Student</br>Mobile</td>");
                sbReport.Append("<td class='cellBorder'>Parent</br>Mobile</td>");
                sbReport.Append("<td class='cellBorder'>Semester/Branch</td>");
                sbReport.Append("<td class='cellBorder'>Vehicle</td>");
                sbReport.Append("<td class='cellBorder'>Halt</td>");
                sbReport.Append("<td class='cellBorder'>Due.Year</td>");
                sbReport.Append("<td align='right' class='cellBorder'>Commit.Amt</td>");
                sbReport.Append("<td align='right' class='cellBorder'>Paid.Amt</td>");
                sbReport.Append("<td align='right' class='cellBorder'>Balance.Amt</td></tr>");
                // The serial number and both totals start fresh here, so the totals row covers
                // only this route's rows.
                int iSNo = 1;
                _totalAmount = 0;
                _totalPaid = 0;
                foreach (DataRow drStudent in dtReport.Rows)
                {
                    sbReport.Append("<tr align='left'>");
                    sbReport.Append("<td class='cellBorder'>" + iSNo + "</td><td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["RollNo"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["StudentName"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["mobilenumber"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["fathermobilenumber"].ToString()) + ", " + HttpUtility.HtmlEncode(drStudent["mothermobilenumber"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["SemesterName"].ToString())+(drStudent["Branch"].ToString()!="" ?
                        "/"+HttpUtility.HtmlEncode(drStudent["Branch"].ToString()):"") + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["VehicleNo"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["Halt"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["YearName"].ToString()) + "</td>");
                    sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["Amount"]) + "</td>");
                    sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["AmountPaid"]) + "</td>");
                    sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["BalanceAmount"]) + "</td>");
                    // Same accumulation as in AppendDetails, so a DBNull amount throws here as
                    // well.
                    _totalAmount += Convert.ToDouble(drStudent["Amount"]);
                    _totalPaid += Convert.ToDouble(drStudent["AmountPaid"]);
                    sbReport.Append("</tr>");
                    iSNo++;
                }
                // Nine label columns plus the three money totals make up the 12 columns. The
                // balance total is again _totalAmount minus _totalPaid.
                sbReport.Append("<tr class='reportHeading2WithBackground'><td align='right' class='cellBorder' colspan='9'>TOTALS</td>");
                sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalAmount) + "</td>");
                sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalPaid) + "</td>");
                sbReport.Append("<td align='right' class='cellBorder'>"+string.Format("{0:0,0.00}",_totalAmount-_totalPaid)+"</td>");
                sbReport.Append("</table>");
                sbReport.Append("</td></tr>");
                sbReport.Append("</table>");
                sbReport.Append("</div><br/>");
                sbReport.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
            }
            else
            {
                // The result is empty but not null.
                sbReport.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }
    /// <summary>
    /// Same layout and flow as the route report, filtered by vehicle id instead. The Vehicle column
    /// becomes a Route column, and vehicleNo appears only in the encoded heading.
    /// </summary>
    [AjaxMethod]
    public string ShowVehicleReport(int vehicleId, string vehicleNo)
    {
        StringBuilder sbReport = new StringBuilder();
        objStores = new CAPStoresDAL();

        DataTable dtReport = objStores.GetTransportDefaultersListByVehicle(vehicleId);
        if (dtReport != null)
        {
            if (dtReport.Rows.Count > 0)
            {
                sbReport.Append("<div id='tblReport' style='background-color:White'>");
                sbReport.Append("<table   border='1' width='95%' style='border-collapse:collapse;border-color:Black'>");
                sbReport.Append("<tr><td>" + General.ReportHead("TRANSPORT DEFAULTERS LIST FOR VEHICLE (" + HttpUtility.HtmlEncode(vehicleNo) + ")") + "</td></tr>");
                sbReport.Append("<tr><td>");
                sbReport.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sbReport.Append("<tr class='reportHeading2WithBackground' align='left'>");
                sbReport.Append("<td class='cellBorder'>Sl.No</td>");
                sbReport.Append("<td class='cellBorder'>Roll.No</td>");
                sbReport.Append("<td class='cellBorder'>Name</td>");
                sbReport.Append("<td class='cellBorder'>Student</br>Mobile</td>");
                sbReport.Append("<td class='cellBorder'>Parent</br>Mobile</td>");
                sbReport.Append("<td class='cellBorder'>Semester/Branch</td>");
                sbReport.Append("<td class='cellBorder'>Route</td>");
                sbReport.Append("<td class='cellBorder'>Halt</td>");
                sbReport.Append("<td class='cellBorder'>Due.Year</td>");
                sbReport.Append("<td align='right' class='cellBorder'>Commit.Amt</td>");
                sbReport.Append("<td align='right' class='cellBorder'>Paid.Amt</td>");
                sbReport.Append("<td align='right' class='cellBorder'>Balance.Amt</td>");
                sbReport.Append("</tr>");
                // The reset keeps the totals limited to this vehicle's rows.
                int iSNo = 1;
                _totalAmount = 0;
                _totalPaid = 0;
                foreach (DataRow drStudent in dtReport.Rows)
                {
                    sbReport.Append("<tr align='left'>");
                    sbReport.Append("<td class='cellBorder'>" + iSNo + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["RollNo"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["StudentName"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["mobilenumber"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["fathermobilenumber"].ToString()) + ", " + HttpUtility.HtmlEncode(drStudent["mothermobilenumber"].ToString()) + "</td>");
                    // Same rule as the route report: "/Branch" is added only when the branch text
                    // is non-empty.
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["SemesterName"].ToString()) + (drStudent["Branch"].ToString() != "" ?
                        "/" + HttpUtility.HtmlEncode(drStudent["Branch"].ToString()) : "") + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["RouteNo"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["Halt"].ToString()) + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drStudent["YearName"].ToString()) + "</td>");
                    sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["Amount"]) + "</td>");
                    sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["AmountPaid"]) + "</td>");
                    sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", drStudent["BalanceAmount"]) + "</td>");
                    _totalAmount += Convert.ToDouble(drStudent["Amount"]);
                    _totalPaid += Convert.ToDouble(drStudent["AmountPaid"]);
                    sbReport.Append("</tr>");
                    iSNo++;
                }
                sbReport.Append("<tr class='reportHeading2WithBackground'><td align='right' class='cellBorder' colspan='9'>TOTALS</td>");
                sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalAmount) + "</td>");
                sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalPaid) + "</td>");
                // The balance total is derived from the two running sums rather than from the
                // BalanceAmount cells.
                sbReport.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0,0.00}", _totalAmount - _totalPaid) + "</td>");
                sbReport.Append("</table>");
                sbReport.Append("</td></tr>");
                sbReport.Append("</table>");
                sbReport.Append("</div><br/>");
                sbReport.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
            }
            else
            {
                // Shown when the vehicle has no defaulter rows; a null table falls through to the
                // database error message instead.
                sbReport.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }
}
