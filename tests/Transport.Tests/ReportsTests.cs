/*
 * Tests the transport listing reports: halt strength, the class, route, start-point, vehicle, halt
 * and staff lists, defaulters, occupancy and the log book. All of them read rows inserted straight
 * into the database. The helpers build the chain a rider hangs on: a course with one semester,
 * branches, halts, a route that starts at its first halt, then a student or employee tied to that
 * route and a halt. Student rows carry payable and paid amounts. Each helper returns an id or
 * unique code, so assertions can find their own rows in shared data, and Amts writes total cells
 * in order: payable, paid and balance.
 */
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Transport.Tests
{
    public class ReportsTests
    {
        readonly Site site = new Site();
        const string RS = "Transport_routestudents";

        /// <summary>
        /// Converts the scalar to int; used with insert statements that end in a returning clause.
        /// </summary>
        static int Id(string sql, params object[] nv) { return Convert.ToInt32(Site.Scalar(sql, nv)); }

        /// <summary>
        /// Makes a course with a single semester, returning the course id and passing the semester
        /// id out. The year name defaults to I Year, and the defaulters test passes II Year to see
        /// it printed.
        /// </summary>
        static int Course(out int sem, string year = "I Year")
        {
            int c = Id("insert into tblCourses (CourseName) values (@n) returning CourseId", "@n", Site.Unique("C"));
            sem = Id("insert into tblSemesters (CourseId, SemesterName, YearName) values (@c, 'I Sem', @y) returning SemesterId", "@c", c, "@y", year);
            return c;
        }

        static int Branch(int course, string name) { return Id("insert into tblBranches (CourseId, Branch) values (@c, @n) returning BranchId", "@c", course, "@n", name); }

        static int Halt() { return Id("insert into tblHalts (HaltName, Amount) values (@n, 100) returning HaltId", "@n", Site.Unique("H")); }

        // A route on the vehicle that starts at the first halt and passes all of them.
        static int Route(int vehicle, params int[] halts)
        {
            // An empty halts array throws at halts[0]. The start halt is also added as a route
            // halt by the loop that follows.
            int r = Id("insert into tblRoutes (RouteNo, VehicleId, StartPointId) values (@n, @v, @s) returning RouteId", "@n", Site.Unique("R"), "@v", vehicle, "@s", halts[0]);
            foreach (int h in halts) Site.Scalar("insert into tblRouteHalts (RouteId, HaltId) values (@r, @h)", "@r", r, "@h", h);
            return r;
        }

        /// <summary>
        /// The roll number is also stored as the student's name, so matching roll followed by
        /// &lt;/td&gt; finds the student's cell. Inactive rows are written with IsActive false.
        /// </summary>
        static string Student(int course, int branch, int sem, string gender, int route, int halt, int payable, int paid, bool active = true)
        {
            string roll = Site.Unique("S");
            Site.Scalar("insert into tblStudents (RollNumber, StudentName, Gender, CourseId, BranchId, SemesterId, SectionId) values (@r, @r, @g, @c, @b, @s, 1)",
                "@r", roll, "@g", gender, "@c", course, "@b", branch, "@s", sem);
            Site.Scalar("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate, AmountPayable, AmountPaid, IsActive) values (@r, @ro, @h, '2026-06-01', @a, @p, @act)",
                "@r", roll, "@ro", route, "@h", halt, "@a", payable, "@p", paid, "@act", active);
            return roll;
        }

        /// <summary>
        /// The employee code doubles as the name, with designation 2 and department 1 unless one is
        /// given. The fixed SubDate is what the staff list shows.
        /// </summary>
        static string Employee(int route, int halt, int dept = 1)
        {
            string code = Site.Unique("E");
            int e = Id("insert into tblEmployees (EmployeeCode, EmployeeName, DepartmentId, DesignationId, CellPhone) values (@c, @c, @d, 2, '98') returning EmployeeId", "@c", code, "@d", dept);
            Site.Scalar("insert into tblEmployeeHalts (EmployeeId, RouteId, HaltId, SubDate) values (@e, @r, @h, '2026-07-01')", "@e", e, "@r", route, "@h", halt);
            return code;
        }

        /// <summary>
        /// Returns the text from the first match up to the next &lt;/tr&gt;, and fails with the
        /// whole HTML when there is no match. A missing &lt;/tr&gt; gives a negative length, and
        /// Substring throws.
        /// </summary>
        static string Row(string html, string first)
        {
            int i = html.IndexOf(first);
            Assert.True(i >= 0, first + " not in " + html);
            return html.Substring(i, html.IndexOf("</tr>", i) - i);
        }

        static string Amts(params string[] v) { return string.Concat(v.Select(x => "<td align='right' class='cellBorder'>" + x + "</td>")); }

        static string Sql1(string sql, int id) { return (string)Site.Scalar(sql, "@i", id); }

        [Fact]
        public void Strength_counts_boys_and_girls_of_each_class_at_each_halt()
        {
            int sem, c = Course(out sem), b = Branch(c, Site.Unique("B <i>")), h1 = Halt(), h2 = Halt();
            // Appends HTML markup to the halt name, as the branch name also carries markup. The
            // assertions expect both back HTML-encoded.
            Site.Scalar("update tblHalts set HaltName = HaltName || ' <b>&</b>' where HaltId = @h", "@h", h1);
            int r = Route(Site.AddVehicle(Site.Unique("V")), h1, h2);
            Student(c, b, sem, "M", r, h1, 100, 0); Student(c, b, sem, "M", r, h1, 100, 0); Student(c, b, sem, "F", r, h2, 100, 0);
            Student(c, b, sem, "F", r, h2, 100, 0, false);
            string html = site.Get("transportstrength.aspx");
            Assert.Contains("<td class='cellBorder' colspan='4'>" + Sql1("select RouteNo from tblRoutes where RouteId=@i", r) + "</td>", html);
            Assert.Contains("<td colspan='2' class='cellBorder'>" + WebUtility.HtmlEncode(Sql1("select HaltName from tblHalts where HaltId=@i", h1)) + "</td>", html);
            // The branch row must end with 2 boys, 1 girl and 3 in all; the inactive girl is not
            // counted.
            Assert.EndsWith("<td class='cellBorder'>2</td><td class='cellBorder'>1</td><td class='cellBorder'>3</td>", Row(html, ">" + WebUtility.HtmlEncode(Sql1("select Branch from tblBranches where BranchId=@i", b)) + "</td>"));
        }

        [Fact]
        public void Class_list_gives_each_branch_its_own_sub_total()
        {
            int sem, c = Course(out sem), b1 = Branch(c, "A" + Site.Unique("")), b2 = Branch(c, "B" + Site.Unique("")), h = Halt(), v = Site.AddVehicle(Site.Unique("V"));
            int r = Route(v, h);
            Student(c, b1, sem, "M", r, h, 100, 40); Student(c, b2, sem, "F", r, h, 50, 0);
            string page = site.Get("routestudents.aspx");
            Assert.Contains(Sql1("select RouteNo from tblRoutes where RouteId=@i", r), page);
            Assert.Contains(Sql1("select RegistrationNumber from tblVehicles where VehicleId=@i", v), page);
            // Each branch gets its own sub total of payable, paid and balance. Zero paid is
            // expected as .00, and the grand total is 150 − 40 = 110.
            string html = site.Text(RS, "ShowClassReport", c, 0, 0);
            Assert.Contains("Sub Total</td>" + Amts("100.00", "40.00", "60.00"), html);
            Assert.Contains("Sub Total</td>" + Amts("50.00", ".00", "50.00"), html);
            Assert.Contains("Grand Total</td>" + Amts("150.00", "40.00", "110.00"), html);
        }

        [Fact]
        public void Route_and_start_point_lists_show_students_and_staff_with_amounts()
        {
            int sem, c = Course(out sem), h1 = Halt(), h2 = Halt(), r = Route(Site.AddVehicle(Site.Unique("V")), h1, h2);
            // The student rides from the second halt and the employee from the first. Both the
            // route list and the start-point list for the first halt are expected to show both
            // riders.
            string s = Student(c, 0, sem, "M", r, h2, 300, 100), e = Employee(r, h1);
            foreach (string html in new[] { site.Text(RS, "ShowRouteReport", r, "R1", "R"), site.Text(RS, "ShowRouteReport", h1, "P", "S") })
            {
                Assert.Contains(s + "</td>", html);
                // The totals come only from the student, 300 − 100 = 200; the employee adds no
                // amounts.
                Assert.Contains("Grand Total</td>" + Amts("300.00", "100.00", "200.00"), html);
                Assert.Contains(e + "</td>", html);
            }
        }

        [Fact]
        public void Vehicle_list_shows_its_students_and_staff()
        {
            int sem, c = Course(out sem), h = Halt(), v = Site.AddVehicle(Site.Unique("V")), r = Route(v, h);
            string s = Student(c, 0, sem, "F", r, h, 80, 30), e = Employee(r, h);
            string html = site.Text(RS, "ShowVehicleReport", v, "V1");
            Assert.Contains(s + "</td>", html);
            Assert.Contains("Grand Total</td>" + Amts("80.00", "30.00", "50.00"), html);
            Assert.Contains(e + "</td>", html);
        }

        [Fact]
        public void Route_vehicle_and_halt_lists_show_staff_when_no_student_rides()
        {
            int h = Halt(), v = Site.AddVehicle(Site.Unique("V")), r = Route(v, h);
            string e = Employee(r, h);
            Assert.Contains(e + "</td>", site.Text(RS, "ShowRouteReport", r, "R1", "R"));
            Assert.Contains(e + "</td>", site.Text(RS, "ShowVehicleReport", v, "V1"));
            Assert.Contains(e + "</td>", site.Text(RS, "ShowHaltReport", h, new[] { h }, new[] { "H" }));
            // A route whose halt has no riders gives No data found.
            Assert.Contains("No data found", site.Text(RS, "ShowRouteReport", Route(v, Halt()), "R2", "R"));
        }

        [Fact]
        public void Halt_list_numbers_students_on_after_a_staff_block()
        {
            int sem, c = Course(out sem), h1 = Halt(), h2 = Halt(), r = Route(Site.AddVehicle(Site.Unique("V")), h1, h2);
            Student(c, 0, sem, "M", r, h1, 10, 0); Employee(r, h1); Employee(r, h1);
            string s2 = Student(c, 0, sem, "F", r, h2, 20, 5);
            // The names passed with the halt ids label each halt's block and total.
            string html = site.Text(RS, "ShowHaltReport", 0, new[] { h1, h2 }, new[] { "First", "Second" });
            // The second halt's student is numbered 2, so student numbering runs on past the two
            // employees listed under the first halt.
            Assert.Contains("<td class='cellBorder'>2</td><td class='cellBorder'>" + s2 + "</td>", html);
            // A halt total has only payable and paid cells, with no balance.
            Assert.Contains("Second Total</td>" + Amts("20.00", "5.00"), html);
        }

        [Fact]
        public void Staff_list_groups_transport_staff_by_department()
        {
            int d = Id("insert into tblDepartments (DepartmentCode, DepartmentName) values ('X', @n) returning DepartmentId", "@n", Site.Unique("D"));
            int h = Halt(), r = Route(Site.AddVehicle(Site.Unique("V")), h);
            string e = Employee(r, h, d);
            // The heading uses the department name passed in, not the one stored.
            string html = site.Text(RS, "ShowTransportStaff", d, new[] { d }, new[] { "Dept X" });
            Assert.Contains("Department:&nbsp;Dept X", html);
            Assert.Contains(e + "</td>", html);
            // The employee's SubDate is shown as dd/MM/yyyy.
            Assert.Contains(">01/07/2026</td>", html);
            // A department with no transport staff gives No data found, even with empty id and
            // name arrays.
            Assert.Contains("No data found", site.Text(RS, "ShowTransportStaff", Id("insert into tblDepartments (DepartmentCode, DepartmentName) values ('Y', 'Y') returning DepartmentId"), new int[0], new string[0]));
        }

        [Fact]
        public void Defaulters_lists_show_only_students_who_owe()
        {
            Assert.Contains("function ShowRtType", site.Get("defaulterslist.aspx"));
            int sem, c = Course(out sem, "II Year"), b = Branch(c, Site.Unique("B")), h = Halt(), v = Site.AddVehicle(Site.Unique("V")), r = Route(v, h);
            // One student owes 1500 − 500 = 1000; the other has paid 700 of 700 and must be absent
            // from every list.
            string owes = Student(c, b, sem, "M", r, h, 1500, 500), paid = Student(c, b, sem, "F", r, h, 700, 700);
            string[] lists = { site.Text("defaulterslist", "ShowClassReport", c, b, sem), site.Text("defaulterslist", "ShowRouteReport", r, "R"),
                site.Text("defaulterslist", "ShowVehicleReport", v, "V") };
            foreach (string html in lists)
            {
                Assert.Contains(owes + "</td>", html);
                Assert.DoesNotContain(paid, html);
                // Each list's TOTALS row carries only the owing student, with thousands
                // separators: 1,500.00, 500.00 and 1,000.00.
                Assert.Contains("TOTALS</td>" + Amts("1,500.00", "500.00", "1,000.00"), html);
            }
            Assert.Contains("II Year", lists[0]);
        }

        [Fact]
        public void Occupancy_counts_active_students_and_staff_of_each_vehicle()
        {
            site.Get("rptvehicleoccupancy.aspx");
            // The vehicle is added with a capacity of 35, which the occupancy row must report.
            int sem, c = Course(out sem), h = Halt(), v = Site.AddVehicle(Site.Unique("V"), 35), r = Route(v, h);
            Student(c, 0, sem, "M", r, h, 1, 0); Student(c, 0, sem, "F", r, h, 1, 0); Student(c, 0, sem, "F", r, h, 1, 0, false); Employee(r, h);
            string no = Sql1("select RegistrationNumber from tblVehicles where VehicleId=@i", v);
            JToken row = JArray.Parse(site.Text("Transport_rptvehicleoccupancy", "GetOccupancyList")).Single(t => (string)t["vehicleno"] == no);
            // Two active students are counted and the inactive one is not; the single employee
            // counts as staff.
            Assert.Equal(new[] { 35, 2, 1 }, new[] { (int)row["capacity"], (int)row["students"], (int)row["staff"] });
        }

        [Fact]
        public void Log_lists_the_trips_in_the_period_or_sums_them_per_vehicle()
        {
            string no = Site.Unique("V");
            int v = Site.AddVehicle(no);
            Assert.Contains(">" + no + "</option>", site.Get("rptlogbook.aspx"));
            // Trips of 100–150 and 150–170 fall in March, and 170–300 falls in April, outside the
            // period asked for.
            foreach (var t in new[] { new object[] { "2026-03-01", 100, 150 }, new object[] { "2026-03-02", 150, 170 }, new object[] { "2026-04-01", 170, 300 } })
                Site.Scalar("insert into tblLogBook (VehicleId, TravelDate, StartReading, EndReading, StartPlace, DestinationPlace) values (@v, cast(@d as date), @s, @e, 'A', 'B')",
                    "@v", v, "@d", t[0], "@s", t[1], "@e", t[2]);
            JArray trips = JArray.Parse(site.Text("Transport_rptlogbook", "ShowVehicleLog", v, "01/03/2026", "31/03/2026", "D"));
            // D lists each trip with its distance: 150 − 100 = 50 and 170 − 150 = 20.
            Assert.Equal(new[] { "01/03/2026:50", "02/03/2026:20" }, trips.Select(t => t["traveldate"] + ":" + t["km"]));
            JToken sum = JArray.Parse(site.Text("Transport_rptlogbook", "ShowVehicleLog", v, "01/03/2026", "31/03/2026", "S")).Single();
            // S sums the period into one row: 2 trips, the first start reading 100, the last end
            // reading 170 and 70 km.
            Assert.Equal(new[] { 2, 100, 170, 70 }, new[] { (int)sum["trips"], (int)sum["startreading"], (int)sum["endreading"], (int)sum["km"] });
        }
    }
}
