using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

namespace ASP
{
    /// <summary>
    /// Course, branch, semester and section lists for the student pages, as plain selects with the
    /// client ids ddlCourse, ddlBranch, ddlSemester and ddlSection. The control's script shows only
    /// the chosen course's branches and semesters; page script reads the choice through
    /// _wucCourseId(), _wucBranchId(), _wucSemesterId() and _wucSectionId() (0 when nothing is chosen).
    /// </summary>
    public partial class wuccoursebranch_ascx : System.Web.UI.UserControl
    {
        protected string CourseOptions = "", BranchOptions = "", SemesterOptions = "", SectionOptions = "";
        bool _filled;

        protected void Page_Load(object sender, EventArgs e)
        {
            FillCoursesNBranches();
        }

        /// <summary>Fills the four lists once; later calls do nothing.</summary>
        public void FillCoursesNBranches()
        {
            if (_filled)
                return;
            _filled = true;

            StringBuilder sb = new StringBuilder(Option("0", "-Select-", null, "ddlCourse"));
            foreach (DataRow dr in Db.Table("select CourseId, CourseName, HasBranches from tblCourses order by CourseId").Rows)
            {
                sb.Append(Option(dr["CourseId"].ToString(), dr["CourseName"].ToString(),
                    "data-branches='" + (IsTrue(dr["HasBranches"]) ? "1" : "0") + "'", "ddlCourse"));
            }
            CourseOptions = sb.ToString();

            sb = new StringBuilder(Option("0", "-Select-", null, "ddlBranch"));
            foreach (DataRow dr in Db.Table("select BranchId, CourseId, Branch from tblBranches order by CourseId, BranchId").Rows)
            {
                sb.Append(Option(dr["BranchId"].ToString(), dr["Branch"].ToString(),
                    "data-course='" + dr["CourseId"] + "'", "ddlBranch"));
            }
            BranchOptions = sb.ToString();

            sb = new StringBuilder(Option("0", "-Select-", null, "ddlSemester"));
            foreach (DataRow dr in Db.Table("select SemesterId, CourseId, SemesterName, YearName from tblSemesters order by CourseId, SemesterId").Rows)
            {
                sb.Append(Option(dr["SemesterId"].ToString(), dr["SemesterName"].ToString(),
                    "data-course='" + dr["CourseId"] + "' title='" + HttpUtility.HtmlAttributeEncode(dr["YearName"].ToString()) + "'", "ddlSemester"));
            }
            SemesterOptions = sb.ToString();

            sb = new StringBuilder(Option("0", "-Select-", null, "ddlSection"));
            foreach (DataRow dr in Db.Table("select SectionId, SectionName from tblSections order by SectionId").Rows)
            {
                sb.Append(Option(dr["SectionId"].ToString(), dr["SectionName"].ToString(), null, "ddlSection"));
            }
            SectionOptions = sb.ToString();
        }

        /// <summary>One option; it is selected when the posted form chose it.</summary>
        string Option(string value, string text, string attributes, string listName)
        {
            bool selected = Request.Form[listName] == value;
            return "<option value='" + HttpUtility.HtmlAttributeEncode(value) + "'"
                + (attributes == null ? "" : " " + attributes)
                + (selected ? " selected='selected'" : "") + ">"
                + HttpUtility.HtmlEncode(text) + "</option>";
        }

        static bool IsTrue(object value)
        {
            string s = Convert.ToString(value).Trim().ToLowerInvariant();
            return s == "1" || s == "true" || s == "y" || s == "yes";
        }
    }
}
