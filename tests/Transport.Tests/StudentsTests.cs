/*
 * Covers the student transport screens through the page Ajax methods: subscribing, de-subscribing
 * with a refund, class-wide halt assignment, moving students and staff between halts, bulk
 * de-registration, the de-registered report, fee receipts and the Excel import. Student and Route
 * build fresh rows for each test, and Subscribe writes a subscription straight into
 * tblStudentHalts. Each test then calls the screen and checks the returned HTML or reads the
 * changed rows back with Row or Active. Several methods answer "SA" when the same save is repeated
 * and "SE" for a visitor who has not signed in.
 */
using System;
using System.IO;
using System.Net.Http;
using Xunit;
using static Xunit.Assert;

namespace Transport.Tests
{
    public class StudentsTests
    {
        readonly Site site = new Site();
        /// <summary>
        /// One Random is shared by every test in the class, which is why Student locks it.
        /// </summary>
        static readonly Random random = new Random();
        /// <summary>
        /// Handler type names for the subscription, receipt, halt-edit and route-pane screens.
        /// </summary>
        const string Sub = "subscription", Rcpt = "transportreceipt", Edit = "Transport_editstudentshalt", Panes = "Transport_studenthaltedit";

        // A new student of B.Tech CSE I Sem, section A.
        static string Student()
        {
            string roll;
            // The lock keeps tests that run in parallel from calling the shared Random at the same
            // time. Each roll is "7" followed by eight digits.
            lock (random) roll = "7" + random.Next(10000000, 99999999);
            Exec("insert into tblStudents (RollNumber, StudentName, Gender, CourseId, BranchId, SemesterId, SectionId) values (@r, @n, 'M', 1, 1, 1, 1)", "@r", roll, "@n", "Student " + roll);
            return roll;
        }

        // A new route with a new halt per amount (route amount = amount + 200): { route id, halt ids }.
        static int[] Route(params int[] amounts)
        {
            // Slot 0 holds the route id, and slot i+1 holds the halt made from amounts[i].
            int[] ids = new int[amounts.Length + 1];
            // One statement adds a driver and a route that uses it, with a new vehicle.
            ids[0] = Id("with d as (insert into tblDrivers (DriverName, MobileNo) values ('Driver', '9000') returning DriverId) insert into tblRoutes (RouteNo, VehicleId, DriverId) " +
                "select @n, @v, DriverId from d returning RouteId", "@n", Site.Unique("R"), "@v", Site.AddVehicle(Site.Unique("ST ")));
            for (int i = 0; i < amounts.Length; i++)
                ids[i + 1] = Id("with h as (insert into tblHalts (HaltName, Amount) values (@n, @a) returning HaltId), x as (insert into tblRouteHalts (RouteId, HaltId, Amount, BusTime) " +
                    "select @r, HaltId, @a + 200, '07:30' from h), y as (update tblRoutes set StartPointId = coalesce(StartPointId, (select HaltId from h)) where RouteId = @r) select HaltId from h",
                    "@n", Site.Unique("Halt "), "@a", amounts[i], "@r", ids[0]);
            return ids;
        }

        static void Exec(string sql, params object[] values) { NsCAPDAL.Db.Execute(sql, values); }

        static int Id(string sql, params object[] values) { return Convert.ToInt32(Site.Scalar(sql, values)); }

        /// <summary>
        /// Returns the first row's values in column order, so a test can compare them with an
        /// object array.
        /// </summary>
        static object[] Row(string sql, params object[] values) { return Site.Sql(sql, values).Rows[0].ItemArray; }

        static int Employee(string code, string name)
        {
            return Id("insert into tblEmployees (EmployeeCode, EmployeeName, DepartmentId, DesignationId) values (@c, @n, 1, 1) returning EmployeeId", "@c", code, "@n", name);
        }

        static void Subscribe(string roll, int[] route, int payable, bool active = true, string deRegDate = null)
        {
            Exec("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate, AmountPayable, IsActive, DeRegDate, Remarks) values (@r, @route, @h, '2026-06-01', @p, @a, cast(@d as date), 'left')",
                "@r", roll, "@route", route[0], "@h", route[1], "@p", payable, "@a", active, "@d", deRegDate);
        }

        static object Active(string roll, string column)
        {
            // The column name is pasted into the SQL, and it is read only from the student's
            // active subscription.
            return Site.Scalar("select " + column + " from tblStudentHalts where RollNumber = @r and IsActive", "@r", roll);
        }

        [Fact]
        public void Student_is_subscribed_to_a_halt_on_a_route_once()
        {
            string roll = Student();
            int[] r = Route(1000);
            Contains("hdnType\" value=\"S\"", site.Get("subscription.aspx?type=S"));
            // Each value pairs a halt id with the halt's own amount after a "*"; getHalts pairs it
            // with the route amount instead.
            Contains("value='" + r[1] + "*1000.00'", site.Text(Sub, "FillHaltNames"));
            Contains("value='" + r[0] + "'", site.Text(Sub, "FillRoutes", r[1]));
            Contains("value='" + r[1] + "*1200.00'", site.Text(Sub, "getHalts", r[0]));

            Equal("S", site.Text(Sub, "saveSubscription", roll, r[1], "1200", "15/06/2026", "B", r[0]));
            Equal("SA", site.Text(Sub, "saveSubscription", roll, r[1], "1200", "15/06/2026", "B", r[0]));
            Equal(new object[] { r[0], r[1], 1200m, new DateTime(2026, 6, 15), "B" },
                Row("select RouteId, HaltId, AmountPayable, SubDate, TransType from tblStudentHalts where RollNumber = @r", "@r", roll));
        }

        [Fact]
        public void Student_is_de_subscribed_with_refund_and_remarks()
        {
            string roll = Student();
            // The payable amount of 1000 is set apart from the halt amount of 800.
            Subscribe(roll, Route(800), 1000);
            Exec("update tblStudentHalts set AmountPaid = 300 where RollNumber = @r", "@r", roll);
            // With a subscription in place, the details show the payable amount and a refund
            // input.
            string details = site.Text(Sub, "ShowStudentDetails", roll, true);
            Contains("1000.00", details);
            Contains("txtRAmount", details);
            Contains("not subscribe", site.Text(Sub, "ShowStudentDetails", Student(), true));
            Contains("Invalid rollnumber", site.Text(Sub, "ShowStudentDetails", "0", true));

            Equal("SE", new Site(0).Text(Sub, "TransportDeSubscription", roll, 200, "20/07/2026", "Moved away"));
            Equal("S", site.Text(Sub, "TransportDeSubscription", roll, 200, "20/07/2026", "Moved away"));
            Equal(new object[] { false, new DateTime(2026, 7, 20), 200m, "Moved away" },
                Row("select IsActive, DeRegDate, RefundAmount, Remarks from tblStudentHalts where RollNumber = @r", "@r", roll));
            // The student has no active subscription left, so a second de-subscription is refused.
            NotEqual("S", site.Text(Sub, "TransportDeSubscription", roll, 0, "21/07/2026", ""));
        }

        [Fact]
        public void Fee_due_date_is_set()
        {
            Equal("S", site.Text(Sub, "FeeDueStd", "10/08/2026"));
            // The due date is stored in the transport settings row.
            Equal(new DateTime(2026, 8, 10), Site.Scalar("select DueDate from tblTransportSettings"));
        }

        [Fact]
        public void Halt_is_assigned_to_the_checked_students_of_a_class()
        {
            string roll = Student(), rider = Student();
            Exec("update tblStudents set StudentName = 'Ann <i>' || RollNumber || '</i>' where RollNumber = @r", "@r", roll);
            int[] r = Route(900);
            Subscribe(rider, Route(300), 500);
            Contains("value=\"" + r[0] + "\"", site.Get("StudentsHalt.aspx"));
            // Course, branch and semester 1, the values Student() gives every student.
            string list = site.Text("Transport_StudentsHalt", "ShowStudents", 1, 1, 1);
            Contains("<td>" + roll + "</td><td>Ann &lt;i&gt;" + roll + "&lt;/i&gt;</td>", list);
            DoesNotContain("<td>" + rider + "</td>", list);
            // The title carries the route amount, 900 + 200 = 1100.
            Contains("value='" + r[1] + "' title='1100.00'", site.Text("Transport_StudentsHalt", "FillHalts", r[0]));

            // Rolls and amounts are parallel arrays matched by index.
            Equal("S", site.Text("Transport_StudentsHalt", "SaveStudentdsHalt", r[0], r[1], "01/06/2026", new[] { roll }, new[] { "1100" }));
            Equal(new object[] { r[1], 1100m }, Row("select HaltId, AmountPayable from tblStudentHalts where RollNumber = @r and IsActive", "@r", roll));
        }

        [Fact]
        public void Subscribed_students_are_moved_to_another_halt_and_listed_by_route()
        {
            string roll = Student();
            int[] r = Route(500), other = Route(600);
            Subscribe(roll, r, 700);
            Contains("-Select Route-", site.Get("editstudentshalt.aspx"));
            Contains("<td>" + roll + "</td>", site.Text(Edit, "ShowStudents", 1, 1, 1, 1));
            Contains("value='" + other[1] + "'", site.Text(Edit, "FillHalts", other[0]));

            // Rolls are sent quoted, as a list of SQL text values.
            Equal("S", site.Text(Edit, "UpdateStudentsHalt", "'" + roll + "'", other[1]));
            Equal(other[1], Active(roll, "HaltId"));
            // Moving to another route's halt also changes the subscription's route.
            Equal(other[0], Active(roll, "RouteId"));
            string halt = (string)Site.Scalar("select HaltName from tblHalts where HaltId = @h", "@h", other[1]);
            Contains("<td>" + roll + "</td><td>Student " + roll + "</td><td>" + halt + "</td>", site.Text(Edit, "GetRouteStudents", other[0]));
            Contains(other[0] + "|", site.Call(Edit, "GetRoutes").ToString());
        }

        [Fact]
        public void Students_and_staff_namesakes_move_between_route_panes()
        {
            string roll = Student(), code = Site.Unique("E");
            int[] left = Route(500), right = Route(600);
            Subscribe(roll, left, 700);
            int emp = Employee(code, "Staff");
            Exec("insert into tblEmployeeHalts (EmployeeId, RouteId, HaltId, SubDate) values (@e, @r, @h, '2026-06-01')", "@e", emp, "@r", left[0], "@h", left[1]);
            site.Get("studenthaltedit.aspx");
            Contains("value='" + left[1] + "'", site.Text(Panes, "FillHaltsByRoute", left[0], "L"));
            // The result comes back as data tables: students in Table and staff in Table1.
            var pane = site.Call(Panes, "ShowStudentsByRouteAndHalt", left[0], left[1], "L");
            Equal(roll, (string)pane["Table"][0]["rollno"]);
            Equal(code, (string)pane["Table1"][0]["employeecode"]);

            // One comma list mixes a student roll and a staff code, and both move to the right
            // pane's halt and route.
            Equal("S", site.Text(Panes, "UpdateStudentsHalt", roll + "," + code, right[1], right[0]));
            Equal(right[0], Active(roll, "RouteId"));
            Equal(right[1], Site.Scalar("select HaltId from tblEmployeeHalts where EmployeeId = @e", "@e", emp));
        }

        [Fact]
        public void Checked_students_are_de_registered_each_on_their_own_date()
        {
            string a = Student(), b = Student();
            int[] r = Route(400);
            Subscribe(a, r, 500);
            Subscribe(b, r, 500);
            site.Get("transportbulkderegister.aspx");
            Contains("value='" + a + "'", site.Text("Transport_transportbulkderegister", "ShowTransportStudents", 1, 1, 1));

            // Rolls, dates and remarks are parallel arrays, so each student gets its own date and
            // remark.
            Equal("S", site.Text("Transport_transportbulkderegister", "BulkDeRegistration", new[] { a, b }, new[] { "10/01/2027", "11/01/2027" }, new[] { "TC", "Own bus" }));
            string sql = "select DeRegDate, Remarks from tblStudentHalts where RollNumber = @r and not IsActive";
            Equal(new object[] { new DateTime(2027, 1, 10), "TC" }, Row(sql, "@r", a));
            Equal(new object[] { new DateTime(2027, 1, 11), "Own bus" }, Row(sql, "@r", b));
        }

        [Fact]
        public void De_registered_students_and_staff_are_reported_and_printable()
        {
            string roll = Student();
            int[] r = Route(400);
            Subscribe(roll, r, 500, false, "2031-03-05");
            int emp = Employee(Site.Unique("E"), "Left Staff");
            Exec("insert into tblEmployeeHalts (EmployeeId, RouteId, HaltId, SubDate, IsActive, UnSubDate, Remarks) values (@e, @r, @h, '2031-01-01', false, '2031-03-07', 'Retired')", "@e", emp, "@r", r[0], "@h", r[1]);
            site.Get("DeRegisteredStudents.aspx");

            // The date range covers both the student's and the staff member's dates.
            string report = site.Text("Transport_DeRegisteredStudents", "ShowReport", "05/03/2031", "07/03/2031");
            // Each remark is shown after a leading &nbsp;.
            Contains("Student " + roll + "</td><td class='cellBorder'>05/03/2031</td><td class='cellBorder'>&nbsp;left", report);
            Contains("Left Staff</td><td class='cellBorder'>07/03/2031</td><td class='cellBorder'>&nbsp;Retired", report);
            // Students alone can be printed too.
            Contains("PrintPanel()", site.Text("Transport_DeRegisteredStudents", "ShowReport", "05/03/2031", "05/03/2031"));
        }

        [Fact]
        public void Transport_receipt_is_taken_against_the_due()
        {
            string roll = Student();
            Subscribe(roll, Route(400), 1000);
            site.Get("transportreceipt.aspx");
            site.Get("Transport/transportreceipt_back20122018.aspx");
            // The due amount equals the payable amount because nothing has been paid.
            Contains("value='1000'", site.Text(Rcpt, "getDueTransDets", roll));

            Equal("S", site.Text(Rcpt, "saveTranReceipt", roll, "02/01/2027", 400));
            Equal("SA", site.Text(Rcpt, "saveTranReceipt", roll, "02/01/2027", 400));
            Equal(400m, Active(roll, "AmountPaid"));
            Equal(1L, Site.Scalar("select count(*) from tblTransportReceipts where RollNumber = @r and ReceiptDate = '2027-01-02' and Amount = 400", "@r", roll));
            // The due drops to 1000 - 400 = 600.
            Contains("value='600'", site.Text(Rcpt, "getDueTransDets", roll));
            // A student with no subscription cannot be given a receipt.
            NotEqual("S", site.Text(Rcpt, "saveTranReceipt", Student(), "02/01/2027", 100));
            Contains("No data found", site.Text(Rcpt, "getDueTransDets", "0"));
        }

        [Fact]
        public void Excel_sheet_is_imported_only_when_every_halt_is_on_its_route()
        {
            // transportoffline.xls, sheet Students: 99001 (XLR-1, XL Halt A), 99002 (XLR-1, XL Halt B of XLR-2); sheet Good: 99001.
            Exec("insert into tblStudents (RollNumber, StudentName, Gender, CourseId, BranchId, SemesterId, SectionId) values ('99001', 'Excel A', 'F', 1, 1, 1, 1), ('99002', 'Excel B', 'F', 1, 1, 1, 1) on conflict do nothing; " +
                "delete from tblStudentHalts where RollNumber in ('99001', '99002')");
            // The two routes are created only when missing, so later runs reuse them, each with
            // its own halt at 1300.
            foreach (string n in new[] { "1", "2" })
                if (Site.Scalar("select 1 from tblRoutes where RouteNo = 'XLR-" + n + "'") == null)
                    Exec("with r as (insert into tblRoutes (RouteNo) values ('XLR-" + n + "') returning RouteId), h as (insert into tblHalts (HaltName, Amount) values ('XL Halt " +
                        (n == "1" ? "A" : "B") + "', 1300) returning HaltId) insert into tblRouteHalts (RouteId, HaltId, Amount) select RouteId, HaltId, 1300 from r, h");
            site.Get("transportoffline.aspx");
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(File.ReadAllBytes(Path.Combine(Site.Root, "tests", "Transport.Tests", "transportoffline.xls"))), "file", Site.Unique("offline") + ".xls");
            // The upload goes through a client that has not signed in, and it returns the stored
            // file name that the import reads.
            string file = new HttpClient().PostAsync(Site.Url + "Upload.ashx", form).Result.Content.ReadAsStringAsync().Result;

            // The sheet is rejected because its second row names a halt of the other route.
            Contains("Row.Id:3, Roll.No:99002, Halt(XL Halt B) is not in Route(XLR-1)", site.Text("Transport_transportoffline", "ImportTransportStudents", file, "Students"));
            // Even the valid row from that sheet was not imported.
            Equal(0L, Site.Scalar("select count(*) from tblStudentHalts where RollNumber in ('99001', '99002')"));

            Contains("imported successfully", site.Text("Transport_transportoffline", "ImportTransportStudents", file, "Good"));
            // The stored amount, 1500, differs from the 1300 set on the route halt.
            Equal(new object[] { 1500m, new DateTime(2026, 12, 25), true }, Row("select AmountPayable, SubDate, IsActive from tblStudentHalts where RollNumber = '99001'"));
        }
    }
}
