/*
 * Renders a transport-strength report into divReport on the first request; counts are numbers of
 * student rows matching route, halt, gender, branch and semester. ShowReportNew, the method
 * Page_Load calls, reads a six-table DataSet from GetTransportStrength by position and builds
 * three header rows: routes, halts under each route, and a Boys/Girls pair per halt. It then loops
 * over courses and their years, writing a row per branch plus a totals row, or a single row when
 * the course has no branches. Two working tables collect per-halt counts, one for the current
 * course/year and one for the grand total. ShowReport builds a similar layout, grouping halts by
 * start point and halt name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text;


using NsCAPDAL;

public partial class Transport_transportstrength : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The report is built only on the first request, not on postbacks.
            ShowReportNew();
        }
    }

    /// <summary>
    /// Show the Report in Tabular Format
    /// </summary>
    private void ShowReport()
    {
        // The DataSet's tables are read by index, so their order must stay: start points/routes,
        // halts, strength, courses, branches, years.
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataSet dstTransportStrength = dalStores.GetTransportStrength();
        if (dstTransportStrength != null)
        {
            // In this layout table 0 is read for StartPoint and RouteId, one row per route.
            DataTable dtblStartPoint = dstTransportStrength.Tables[0];
            DataTable dtblHalts = dstTransportStrength.Tables[1];
            DataTable dtblStrength = dstTransportStrength.Tables[2];
            DataTable dtblCourses = dstTransportStrength.Tables[3];
            DataTable dtblBranches = dstTransportStrength.Tables[4];
            DataTable dtblYears = dstTransportStrength.Tables[5];

            // Keeps one row per distinct StartPoint; these rows set the order of the top header
            // groups.
            DataTable dtblStartPoints = dtblStartPoint.DefaultView.ToTable(true, "StartPoint");

            StringBuilder sbHeaderHalts = new StringBuilder();
            StringBuilder sbHeaderGender = new StringBuilder();
            // One row per halt column, in header order: HaltCreteria holds a filter on HaltId, and
            // BTotal/GTotal accumulate boys and girls over the whole report for the grand total
            // row.
            DataTable dtblTotal = new DataTable();
            dtblTotal.Columns.Add("HaltCreteria", typeof(String));
            // Int16 columns: a total above 32767 makes the later Convert.ToInt16 throw
            // OverflowException, which the catch below shows as the report text.
            dtblTotal.Columns.Add("BTotal", typeof(Int16));
            dtblTotal.Columns.Add("GTotal", typeof(Int16));
            // Number of distinct halts under each start point, indexed like dtblStartPoints, used
            // for the colspan of that start point's heading.
            int[] iHaltsInStartPoint = new int[dtblStartPoints.Rows.Count];
            int i = 0;


            try
            {
                sbHeaderHalts.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>&nbsp;</td>");
                sbHeaderGender.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>&nbsp;</td>");

                //all the start points which routes passes through
                foreach (DataRow drowStartPoint in dtblStartPoints.Rows)
                {
                    // Single quotes are doubled so a name such as O'Neil becomes 'O''Neil' and the
                    // Select expression still parses.
                    DataRow[] drowRoutesOfStartpoint = dtblStartPoint.Select("StartPoint='" + drowStartPoint["StartPoint"].ToString().Replace("'", "''") + "'");
                    string sRouteIds = "";
                    foreach (DataRow drowRouteOfStartPoint in drowRoutesOfStartpoint)
                    {
                        // Builds an Or list over the start point's routes, e.g. "RouteId=3 Or
                        // RouteId=7".
                        if (sRouteIds != "") sRouteIds += " Or ";
                        sRouteIds += "RouteId=" + drowRouteOfStartPoint["RouteId"].ToString();
                    }
                    // DefaultView is shared by the table, so this RowFilter stays set on
                    // dtblHalts.DefaultView after the loop.
                    DataView dviewFilterHalts = dtblHalts.DefaultView;
                    dviewFilterHalts.RowFilter = sRouteIds;
                    // Distinct halt names among the filtered routes; each becomes a two-column
                    // (Boys, Girls) heading.
                    DataTable dtblFilterHalts = dviewFilterHalts.ToTable(true, "Halt");
                    foreach (DataRow drowHalt in dtblFilterHalts.Rows)
                    {
                        sbHeaderHalts.Append("<td colspan='2' class='cellBorder'>" + HttpUtility.HtmlEncode(drowHalt["Halt"].ToString()) + "</td>");
                        sbHeaderGender.Append("<td class='cellBorder'>Boys</td><td class='cellBorder'>Girls</td>");
                        // Looks up the halt name across all halts, not just this start point's
                        // routes, so the criterion covers every HaltId with this name.
                        DataRow[] drowsHalts = dtblHalts.Select("Halt='" + drowHalt["Halt"].ToString().Replace("'", "''") + "'");
                        sRouteIds = "";
                        foreach (DataRow drowHalts in drowsHalts)
                        {
                            if (sRouteIds != "") sRouteIds += " Or ";
                            // For halt ids 4 and 9 this yields " HaltId=4 Or HaltId=9".
                            sRouteIds += " HaltId=" + drowHalts["HaltId"].ToString();
                        }
                        DataRow drowTotal = dtblTotal.NewRow();
                        // The parentheses let later " And ..." conditions apply to the whole Or
                        // list, e.g. "( HaltId=4 Or HaltId=9) And Gender='M'".
                        drowTotal["HaltCreteria"] = "(" + sRouteIds + ")";
                        drowTotal["BTotal"] = 0;
                        drowTotal["GTotal"] = 0;
                        dtblTotal.Rows.Add(drowTotal);
                    }
                    // Stored at the same index as the start point, so the second header pass can
                    // compute its colspan.
                    iHaltsInStartPoint[i] = dtblFilterHalts.Rows.Count;
                    i++;
                }
                // Closes the halt row with blank cells over the two TOTAL columns and the
                // combined-total column.
                sbHeaderHalts.Append("<td colspan='2' class='cellBorder'>&nbsp;</td><td class='cellBorder'>&nbsp;</td></tr>");
                sbHeaderGender.Append("<td class='cellBorder'>Boys</td><td class='cellBorder'>Girls</td><td class='cellBorder'>&nbsp;</td></tr>");

                StringBuilder sbReport = new StringBuilder();
                sbReport.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
                string sHead = "TRANSPORT PARTICULARS FOR THE ACADAMIC YEAR " + General.AcadamicYear;
                sbReport.Append(General.ReportHead(sHead));
                sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2' border='0' >");
                sbReport.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>&nbsp;</td>");
                i = 0;
                foreach (DataRow drowStartPoint in dtblStartPoints.Rows)
                {
                    // Each halt takes a Boys and a Girls column, so a start point with 3 halts
                    // spans 6 columns.
                    sbReport.Append("<td align='center' class='cellBorder' colspan='"
                        + (iHaltsInStartPoint[i] * 2) + "'>" + HttpUtility.HtmlEncode(drowStartPoint["StartPoint"].ToString().Trim())
                        + "</td>");
                    i++;
                }
                sbReport.Append("<td colspan='2' class='cellBorder'>TOTAL</td>");
                sbReport.Append("</tr>");
                sbReport.Append(sbHeaderHalts.ToString());
                sbReport.Append(sbHeaderGender.ToString());
                //colspan needed for table
                int iColspan = (iHaltsInStartPoint.Length * 2) * 2 + 4;
                //each year details

                foreach (DataRow drowCourse in dtblCourses.Rows)
                {
                    // Years are matched to the course by CourseId; each year row carries the
                    // SemesterId used in the strength filters.
                    DataRow[] drowsYearsOfCourse = dtblYears.Select("CourseId=" + drowCourse["CourseId"].ToString());
                    foreach (DataRow drowYear in drowsYearsOfCourse)
                    {
                        // Branches depend only on the course, so every year of a course lists the
                        // same branches.
                        DataRow[] drowsBranchOfCourse = dtblBranches.Select("CourseId=" + drowCourse["CourseId"].ToString());
                        //in branches row area when there is only one semester then required
                        DataRow[] drowStrengOfBranch = null;
                        int iStudCount = 0;
                        int iBoysTotal = 0;
                        int iGirlsTotal = 0;
                        // A course with branches gets one row per branch plus a BRANCHES TOTAL
                        // row; otherwise one row counts all students of the semester.
                        if (drowsBranchOfCourse.Length > 0)
                        {
                            int j = 0;
                            //use if there is morethan one semester in a year
                            int iHaltCount = dtblTotal.Rows.Count;
                            int[] iBoysTotalColWise = new int[iHaltCount];
                            int[] iGirlsTotalColWise = new int[iHaltCount];
                            int iBoysTotalInfo = 0;
                            int iGirlsTotalInfo = 0;
                            sbReport.Append("<tr align='left'><td class='cellBorder' colspan='" + iColspan + "'><b>" + HttpUtility.HtmlEncode(drowYear["YearName"].ToString())
                                + ", " + HttpUtility.HtmlEncode(drowCourse["CourseName"].ToString()) + "</b></td></tr>");
                            foreach (DataRow drowBranch in drowsBranchOfCourse)
                            {
                                iBoysTotal = 0;
                                iGirlsTotal = 0;
                                sbReport.Append("<tr><td class='cellBorder'><b>" + HttpUtility.HtmlEncode(drowBranch["Branch"].ToString()) + "</b></td>");
                                j = 0;
                                foreach (DataRow drowTotalHaltCreteria in dtblTotal.Rows)
                                {
                                    // The cell value is the number of strength rows matching the
                                    // halt criterion, gender, branch and semester, e.g. "(
                                    // HaltId=4) And Gender='M' And BranchId=2 And SemesterId=5".
                                    drowStrengOfBranch = dtblStrength.Select(drowTotalHaltCreteria["HaltCreteria"] + " And Gender='M' And BranchId=" + drowBranch["BranchId"].ToString()
                                        +" And SemesterId=" + drowYear["SemesterId"].ToString());
                                    iStudCount = drowStrengOfBranch.Length;
                                    sbReport.Append("<td class='cellBorder'>" + iStudCount + "</td>");
                                    iBoysTotal += iStudCount;
                                    iBoysTotalColWise[j] += iStudCount;

                                    // Index 1 is BTotal; the shared dtblTotal row keeps adding
                                    // across all courses and years, giving the grand total at the
                                    // end.
                                    drowTotalHaltCreteria["BTotal"] = (Convert.ToInt16(drowTotalHaltCreteria[1]) + iStudCount);
                                    iBoysTotalInfo += iStudCount;
                                    
                                    drowStrengOfBranch = dtblStrength.Select(drowTotalHaltCreteria["HaltCreteria"] + " And Gender='F' And BranchId=" + drowBranch["BranchId"].ToString()
                                        + " And SemesterId=" + drowYear["SemesterId"].ToString());
                                    iStudCount = drowStrengOfBranch.Length;
                                    iGirlsTotalColWise[j] += iStudCount;
                                    sbReport.Append("<td class='cellBorder'>" + iStudCount + "</td>");
                                    iGirlsTotal += iStudCount;
                                    // Index 2 is GTotal, accumulated like BTotal.
                                    drowTotalHaltCreteria["GTotal"] = (Convert.ToInt16(drowTotalHaltCreteria[2]) + iStudCount);
                                    iGirlsTotalInfo += iStudCount;
                                    j++;
                                }
                                // Branch row totals: boys, girls, then their sum.
                                sbReport.Append("<td class='cellBorder'>"
                                    + iBoysTotal + "</td><td class='cellBorder'>"
                                    + iGirlsTotal + "</td>");
                                sbReport.Append("<td class='cellBorder'>&nbsp;" + Convert.ToString(iBoysTotal + iGirlsTotal) + "</td></tr>");
                            }
                            // Column-wise sums over the branches of this year, using the arrays
                            // filled above.
                            sbReport.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>BRANCHES TOTAL</td>");
                            for (j = 0; j < iBoysTotalColWise.Length; j++)
                            {
                                sbReport.Append("<td class='cellBorder'>" + iBoysTotalColWise[j] + "</td>");
                                sbReport.Append("<td class='cellBorder'>" + iGirlsTotalColWise[j] + "</td>");
                            }
                            sbReport.Append("<td class='cellBorder'>" + iBoysTotalInfo + "</td><td class='cellBorder'>" + iGirlsTotalInfo + "</td>");
                            sbReport.Append("<td class='cellBorder'>" + Convert.ToString(iBoysTotalInfo + iGirlsTotalInfo) + "</td>");
                            sbReport.Append("</tr>");
                        }
                        else
                        {
                            // Without branches the filter drops BranchId, so each cell counts
                            // every student of the semester at that halt.
                            sbReport.Append("<tr align='left' class='reportHeading2WithBackground'><td>" + HttpUtility.HtmlEncode(drowYear["YearName"].ToString())
                                + ", " + HttpUtility.HtmlEncode(drowCourse["CourseName"].ToString()) + "</td>");
                            foreach (DataRow drowTotalHaltCreteria in dtblTotal.Rows)
                            {
                                drowStrengOfBranch = dtblStrength.Select(drowTotalHaltCreteria["HaltCreteria"].ToString() + " And Gender='M'"+ " And SemesterId=" + drowYear["SemesterId"].ToString());
                                iStudCount = drowStrengOfBranch.Length;
                                sbReport.Append("<td class='cellBorder'>" + iStudCount + "</td>");
                                // The counts still feed the shared BTotal/GTotal, so these rows
                                // are included in the grand total.
                                drowTotalHaltCreteria["BTotal"] = (Convert.ToInt16(drowTotalHaltCreteria[1]) + iStudCount);
                                iBoysTotal += iStudCount;
                                drowStrengOfBranch = dtblStrength.Select(drowTotalHaltCreteria["HaltCreteria"].ToString() + " And Gender='F'" + " And SemesterId=" + drowYear["SemesterId"].ToString());
                                iStudCount = drowStrengOfBranch.Length;
                                sbReport.Append("<td class='cellBorder'>" + iStudCount + "</td>");
                                drowTotalHaltCreteria["GTotal"] = (Convert.ToInt16(drowTotalHaltCreteria[2]) + iStudCount);
                                iGirlsTotal += iStudCount;
                            }
                            sbReport.Append("<td class='cellBorder'>" + iBoysTotal + "</td><td class='cellBorder'>" + iGirlsTotal + "</td>");
                            sbReport.Append("<td class='cellBorder'>" + Convert.ToString(iBoysTotal + iGirlsTotal) + "</td></tr>");
                        }
                    }
                }
                // Commits the row edits; the totals read below are the current values either way.
                dtblTotal.AcceptChanges();
                int iTBoys = 0;
                int iTGirls = 0;
                sbReport.Append("<tr class='reportHeading2WithBackground'><td align='right'>GRAND TOTAL</td>");
                // dtblTotal rows follow the header order, so these cells line up under the halt
                // columns.
                foreach (DataRow drowTotal in dtblTotal.Rows)
                {
                    sbReport.Append("<td class='cellBorder'>" + drowTotal["BTotal"].ToString() + "</td>");
                    sbReport.Append("<td class='cellBorder'>" + drowTotal["GTotal"].ToString() + "</td>");
                    // Sums every halt's totals for the last three grand total cells.
                    iTBoys += Convert.ToInt16(drowTotal[1]);
                    iTGirls += Convert.ToInt16(drowTotal[2]);
                }
                sbReport.Append("<td class='cellBorder'>" + iTBoys + "</td><td class='cellBorder'>" + iTGirls + "</td>");
                sbReport.Append("<td class='cellBorder'>" + Convert.ToString(iTBoys + iTGirls) + "</td></tr>");

                sbReport.Append("</table>");
                sbReport.Append("</div>");
                sbReport.Append("<br/>" + General.AppendUtilityButtons(true, ""));
                divReport.InnerHtml = sbReport.ToString();
            }
            catch (Exception ex)
            {
                // Any exception, including an Int16 overflow or a bad filter expression, replaces
                // the whole report with its message.
                divReport.InnerHtml = "<span class='style24'>" + ex.Message + "</span>";
            }
        }
        else
        {
            // Shown when the data layer returns no DataSet.
            divReport.InnerHtml = "<span class='style24'>Sorry, database error !</span>";
        }
    }

    /// <summary>
    /// Builds the report by route and halt: it writes the route, halt and Boys/Girls header rows,
    /// then course/year rows with per-halt counts, and fills dtblYearHaltTotals and
    /// dtblGrandHaltTotals so their sums can be read back with Compute for the totals rows.
    /// </summary>
    private void ShowReportNew()
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataSet dstTransportStrength = dalStores.GetTransportStrength();
        if (dstTransportStrength != null)
        {
            // Here table 0 is read as routes, with RouteId and RouteNo per row.
            DataTable dtblRoutes = dstTransportStrength.Tables[0];
            DataTable dtblHalts = dstTransportStrength.Tables[1];
            DataTable dtblStrength = dstTransportStrength.Tables[2];
            DataTable dtblCourses = dstTransportStrength.Tables[3];
            DataTable dtblBranches = dstTransportStrength.Tables[4];
            DataTable dtblYears = dstTransportStrength.Tables[5];
            try
            {
                StringBuilder sbReport = new StringBuilder();
                sbReport.Append("<div id='tblReport' style='background-color:White;width:800px;overflow-x:scroll'>");

                sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");

                string sHead = "TRANSPORT PARTICULARS FOR THE ACADAMIC YEAR " + General.AcadamicYear;
                // The heading sits in its own row; the counts go in a nested table in the next
                // row.
                sbReport.Append("<tr><td>" + General.ReportHead(sHead) + "</td></tr>");
                sbReport.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2'>");

                //route and halt creation
                sbReport.Append("<tr class='reportHeading2WithBackground'>");
                sbReport.Append("<td class='cellBorder'>Course/Branch/Semester</td>");
                DataRow[] drowsHalts = null;
                StringBuilder sbRoutes = new StringBuilder();
                StringBuilder sbHalts = new StringBuilder();
                //as first coloumn
                int iColCount = 1;
                foreach (DataRow drowRoute in dtblRoutes.Rows)
                {
                    // The body loops repeat this same Select for each route, so their cells come
                    // out in the same halt order as these headers.
                    drowsHalts = dtblHalts.Select("RouteId=" + drowRoute["RouteId"].ToString());
                    // Two columns per halt, Boys and Girls: a route with 3 halts spans 6 columns.
                    int iColumnCount = drowsHalts.Length * 2;
                    if (iColumnCount > 0)
                    {
                        sbReport.Append("<td class='cellBorder' colspan='" + iColumnCount.ToString() + "'>" + HttpUtility.HtmlEncode(drowRoute["RouteNo"].ToString()) + "</td>");
                        iColCount += iColumnCount;
                        foreach (DataRow drowHalt in drowsHalts)
                        {
                            sbRoutes.Append("<td colspan='2' class='cellBorder'>" + HttpUtility.HtmlEncode(drowHalt["Halt"].ToString()) + "</td>");
                            sbHalts.Append("<td class='cellBorder'>Boys</td><td class='cellBorder'>Girls</td>");
                        }
                    }
                    else
                    {
                        // A route without halts still takes two columns, with a "No Halts" label
                        // and blank cells below, matching the blank cells written in the body.
                        sbReport.Append("<td colspan='2' class='cellBorder'>" + HttpUtility.HtmlEncode(drowRoute["RouteNo"].ToString()) + "</td>");
                        sbRoutes.Append("<td colspan='2' class='cellBorder'>No Halts</td>");
                        sbHalts.Append("<td colspan='2' class='cellBorder'>&nbsp;</td>");
                        iColCount += 2;
                    }
                }
                sbReport.Append("<td colspan='2' class='cellBorder'>TOTAL</td><td class='cellBorder'>All</td></tr>");
                // Adds the TOTAL boys and girls columns and the "All" column; with one route of 3
                // halts, iColCount becomes 1 + 6 + 3 = 10.
                iColCount += 3;
                sbReport.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>&nbsp;</td>");
                sbReport.Append(sbRoutes.ToString());
                sbReport.Append("<td colspan='2' class='cellBorder'>&nbsp;</td><td class='cellBorder'>&nbsp;</td></tr>");

                sbReport.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>&nbsp;</td>");
                sbReport.Append(sbHalts.ToString());
                sbReport.Append("<td class='cellBorder'>Boys</td><td class='cellBorder'>Girls</td><td class='cellBorder'>&nbsp;</td></tr>");
                #region
                //halt creation ends, student info below

                DataTable dtblYearHaltTotals;
                // Both tables hold one row per branch, route and halt with its boys and girls
                // counts; the year table is cleared for each course/year, while the grand table
                // keeps every row for the final totals.
                DataTable dtblGrandHaltTotals;

                {   //prepare tables structure recipients
                    dtblYearHaltTotals = new DataTable();
                    // Int16 columns: an id or count must fit in Int16 to be stored.
                    dtblYearHaltTotals.Columns.Add("RouteId", typeof(Int16));
                    dtblYearHaltTotals.Columns.Add("HaltId", typeof(Int16));
                    dtblYearHaltTotals.Columns.Add("Boys", typeof(Int16));
                    dtblYearHaltTotals.Columns.Add("Girls", typeof(Int16));

                    dtblGrandHaltTotals = new DataTable();
                    dtblGrandHaltTotals.Columns.Add("RouteId", typeof(Int16));
                    dtblGrandHaltTotals.Columns.Add("HaltId", typeof(Int16));
                    dtblGrandHaltTotals.Columns.Add("Boys", typeof(Int16));
                    dtblGrandHaltTotals.Columns.Add("Girls", typeof(Int16));
                    {//strength start
                        DataRow[] drowStrenghFilter = null;
                        foreach (DataRow drowCourse in dtblCourses.Rows)
                        {
                            DataRow[] drowsYear = dtblYears.Select("CourseId=" + drowCourse["CourseId"].ToString());
                            foreach (DataRow drowYear in drowsYear)
                            {
                                // Encoded once here and reused as-is in the heading row and the
                                // totals row.
                                string sCourseYear = HttpUtility.HtmlEncode(drowCourse["CourseName"].ToString() + ", " + drowYear["YearName"].ToString());
                                DataRow[] drowBranches = dtblBranches.Select("CourseId=" + drowCourse["CourseId"].ToString());
                                // A course with branches gets a heading row, a row per branch and
                                // a totals row; without branches one row counts the semester
                                // across all branches.
                                if (drowBranches.Length > 0)
                                {
                                    sbReport.Append("<tr class='reportHeading2WithBackground'><td align='left' colspan='" + iColCount + "'>" + sCourseYear + "</td></tr>");
                                    // Cleared so the totals row below sums only this course/year.
                                    dtblYearHaltTotals.Rows.Clear();
                                    foreach (DataRow drowBranch in drowBranches)
                                    {
                                        sbReport.Append("<tr>");
                                        sbReport.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drowBranch["Branch"].ToString()) + "</td>");
                                        int iBoysTotal = 0;
                                        int iGirlsTotal = 0;
                                        foreach (DataRow drowRoute in dtblRoutes.Rows)
                                        {
                                            drowsHalts = dtblHalts.Select("RouteId=" + drowRoute["RouteId"].ToString());
                                            if (drowsHalts.Length > 0)
                                            {
                                                foreach (DataRow drowHalt in drowsHalts)
                                                {
                                                    // One new row per halt in each working table;
                                                    // Compute later sums them by RouteId and HaltId.
                                                    DataRow drowYearTotalsRow = dtblYearHaltTotals.NewRow();
                                                    DataRow drowHaltTotalsRow = dtblGrandHaltTotals.NewRow();
                                                    drowYearTotalsRow["RouteId"] = drowRoute["RouteId"];
                                                    drowYearTotalsRow["HaltId"] = drowHalt["HaltId"];

                                                    drowHaltTotalsRow["RouteId"] = drowRoute["RouteId"];
                                                    drowHaltTotalsRow["HaltId"] = drowHalt["HaltId"];
                                                    // Matching on the RouteId and HaltId pair counts a
                                                    // halt separately under each route, e.g. "BranchId=2
                                                    // And SemesterId=5 And Gender='M' And RouteId=1 And
                                                    // HaltId=4".
                                                    drowStrenghFilter = dtblStrength.Select("BranchId=" + drowBranch["BranchId"].ToString() + " And SemesterId="
                                                        + drowYear["SemesterId"].ToString() + " And Gender='M' And RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                                    int iStrength = drowStrenghFilter.Length;
                                                    sbReport.Append("<td class='cellBorder'>" + iStrength.ToString() + "</td>");
                                                    iBoysTotal += iStrength;
                                                    drowYearTotalsRow["Boys"] = iStrength;
                                                    drowHaltTotalsRow["Boys"] = iStrength;
                                                    drowStrenghFilter = dtblStrength.Select("BranchId=" + drowBranch["BranchId"].ToString() + " And SemesterId="
                                                        + drowYear["SemesterId"].ToString() + " And Gender='F' And RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                                    iStrength = drowStrenghFilter.Length;
                                                    sbReport.Append("<td class='cellBorder'>" + iStrength.ToString() + "</td>");
                                                    iGirlsTotal += iStrength;
                                                    drowYearTotalsRow["Girls"] = iStrength;
                                                    drowHaltTotalsRow["Girls"] = iStrength;
                                                    dtblYearHaltTotals.Rows.Add(drowYearTotalsRow);
                                                    dtblGrandHaltTotals.Rows.Add(drowHaltTotalsRow);
                                                }
                                            }
                                            else
                                            {
                                                // Matches the blank two-column header of a route
                                                // without halts.
                                                sbReport.Append("<td colspan='2' class='cellBorder'>&nbsp;</td>");
                                            }
                                        }
                                        // Branch row totals: boys, girls, then their sum.
                                        sbReport.Append("<td class='cellBorder'>" + iBoysTotal + "</td>" + "<td class='cellBorder'>" + iGirlsTotal + "</td><td class='cellBorder'>"
                                            + Convert.ToString(iBoysTotal + iGirlsTotal) + "</td>");
                                        sbReport.Append("</tr>");
                                    }
                                    sbReport.Append("<tr class='reportHeading2WithBackground'>");
                                    sbReport.Append("<td class='cellBorder'>" + sCourseYear + " TOTALS</td>");
                                    int iBoysRowTotal = 0;
                                    int iGirlsRowTotal = 0;
                                    object iRowTotal;
                                    foreach (DataRow drowRoute in dtblRoutes.Rows)
                                    {
                                        drowsHalts = dtblHalts.Select("RouteId=" + drowRoute["RouteId"].ToString());

                                        if (drowsHalts.Length > 0)
                                        {
                                            foreach (DataRow drowHalt in drowsHalts)
                                            {
                                                // Sums the year table's rows for this route and
                                                // halt, i.e. over this year's branches: 2 boys in
                                                // one branch and 3 in another give 5.
                                                iRowTotal = dtblYearHaltTotals.Compute("Sum(Boys)", "RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                                sbReport.Append("<td class='cellBorder'>" + iRowTotal.ToString() + "</td>");
                                                if (iRowTotal != null)
                                                    iBoysRowTotal += Convert.ToInt16(iRowTotal);
                                                // Same sum for girls.
                                                iRowTotal = dtblYearHaltTotals.Compute("Sum(Girls)", "RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                                sbReport.Append("<td class='cellBorder'>" + iRowTotal.ToString() + "</td>");
                                                if (iRowTotal != null)
                                                    iGirlsRowTotal += Convert.ToInt16(iRowTotal);

                                            }
                                        }
                                        else
                                        {
                                            sbReport.Append("<td colspan='2' class='cellBorder'>&nbsp;</td>");
                                        }
                                    }
                                    // Totals over every halt column of this course/year.
                                    sbReport.Append("<td class='cellBorder'>" + iBoysRowTotal + "</td>" + "<td class='cellBorder'>" + iGirlsRowTotal + "</td>"
                                        + "<td class='cellBorder'>" + Convert.ToString(iBoysRowTotal + iGirlsRowTotal) + "</td>");
                                    sbReport.Append("</tr>");
                                }
                                else
                                {
                                    // Without branches, counts are filtered only by semester,
                                    // gender, route and halt; only the grand table receives rows
                                    // here.
                                    sbReport.Append("<tr><td>" + sCourseYear + "</td>");
                                    int iBoysTotal = 0;
                                    int iGirlsTotal = 0;
                                    foreach (DataRow drowRoute in dtblRoutes.Rows)
                                    {
                                        drowsHalts = dtblHalts.Select("RouteId=" + drowRoute["RouteId"].ToString());
                                        if (drowsHalts.Length>0)
                                        {
                                            foreach (DataRow drowHalt in drowsHalts)
                                            {
                                                // Adds to the grand table so these counts are part
                                                // of the GRAND TOTAL row.
                                                DataRow drowHaltTotalsRow = dtblGrandHaltTotals.NewRow();
                                                drowHaltTotalsRow["RouteId"] = drowRoute["RouteId"];
                                                drowHaltTotalsRow["HaltId"] = drowHalt["HaltId"];

                                                drowStrenghFilter = dtblStrength.Select("SemesterId=" + drowYear["SemesterId"].ToString() 
                                            + " And Gender='M' And RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                                sbReport.Append("<td class='cellBorder'>" + drowStrenghFilter.Length.ToString() + "</td>");
                                                iBoysTotal += drowStrenghFilter.Length;
                                                drowHaltTotalsRow["Boys"] = drowStrenghFilter.Length;
                                                drowStrenghFilter = dtblStrength.Select("SemesterId=" + drowYear["SemesterId"].ToString() 
                                            + " And Gender='F' And RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                                sbReport.Append("<td class='cellBorder'>" + drowStrenghFilter.Length.ToString() + "</td>");
                                                iGirlsTotal += drowStrenghFilter.Length;
                                                drowHaltTotalsRow["Girls"] = drowStrenghFilter.Length;
                                                dtblGrandHaltTotals.Rows.Add(drowHaltTotalsRow);
                                                
                                            }
                                        }
                                        else
                                        {
                                            sbReport.Append("<td class='cellBorder' colspan='2'>&nbsp;</td>");
                                        }
                                    }
                                    // Row totals: boys, girls, then their sum.
                                    sbReport.Append("<td class='cellBorder'>" + iBoysTotal + "</td>" + "<td class='cellBorder'>" + iGirlsTotal + "</td>");
                                    sbReport.Append("<td class='cellBorder'>" + Convert.ToString(iBoysTotal + iGirlsTotal) + "</td></tr>");
                                }
                            }
                        }
                        //strengh ends here
                        int iTBoys = 0;
                        int iTGirls = 0;
                        sbReport.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>GRAND TOTAL</td>");
                        object iRowTotalgrand;
                        foreach (DataRow drowRoute in dtblRoutes.Rows)
                        {

                            drowsHalts = dtblHalts.Select("RouteId=" + drowRoute["RouteId"].ToString());

                            if (drowsHalts.Length > 0)
                            {
                                foreach (DataRow drowHalt in drowsHalts)
                                {
                                    // When no row matches, Compute returns DBNull, which prints as
                                    // an empty cell and is left out of the running total.
                                    iRowTotalgrand = dtblGrandHaltTotals.Compute("Sum(Boys)", "RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                    sbReport.Append("<td class='cellBorder'>" + iRowTotalgrand.ToString() + "</td>");
                                    if (iRowTotalgrand != DBNull.Value)
                                        iTBoys += Convert.ToInt16(iRowTotalgrand);
                                    iRowTotalgrand = dtblGrandHaltTotals.Compute("Sum(Girls)", "RouteId=" + drowRoute["RouteId"].ToString() + " And HaltId=" + drowHalt["HaltId"].ToString());
                                    sbReport.Append("<td class='cellBorder'>" + iRowTotalgrand.ToString() + "</td>");
                                    if (iRowTotalgrand != DBNull.Value)
                                        iTGirls += Convert.ToInt16(iRowTotalgrand);
                                }
                            }
                            else
                            {
                                // Blank cells for a route without halts, keeping the columns
                                // aligned.
                                sbReport.Append("<td colspan='2'>&nbsp;</td>");
                            }
                        }
                        // Sums every halt's totals for the last three cells.
                        sbReport.Append("<td class='cellBorder'>" + iTBoys + "</td><td class='cellBorder'>" + iTGirls + "</td>");
                        sbReport.Append("<td class='cellBorder'>" + Convert.ToString(iTBoys + iTGirls) + "</td></tr>");
                            // Closes the nested table and the outer row and cell that hold it.
                            sbReport.Append("</table></td></tr>");
                        sbReport.Append("</table>");
                        sbReport.Append("</div>");
                        // Utility buttons follow the report div.
                        sbReport.Append("</br>" + General.AppendUtilityButtons(true, ""));
                        divReport.InnerHtml = sbReport.ToString();
                    }//strengh count branches end here
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception during building replaces the whole report with its message.
                divReport.InnerHtml = "<span class='style24'>" + ex.Message + "</span>";
            }
        }
        else
        {
            // Shown when the data layer returns no DataSet.
            divReport.InnerHtml = "<span class='style24'>Sorry, database error !</span>";
        }
    }
}
