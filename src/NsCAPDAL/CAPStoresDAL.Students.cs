/*
 * Manages student transport subscriptions in tblStudentHalts, where IsActive marks a student's
 * current row. Single and bulk subscription test ActiveRow before inserting, so an
 * already-subscribed student is skipped. Deregistration clears IsActive and records a date and
 * remarks instead of deleting the row. Receipts are stored and added to the active row's
 * AmountPaid. The readers return DataSets whose table order (T0, T1, and so on) callers index by
 * position.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        const string ActiveRow = "select 1 from tblStudentHalts a where a.RollNumber = @roll and a.IsActive";

        /// <summary>Subscribes each listed student who has no active subscription yet.</summary>
        public string AssignHaltToStudents(int haltId, int routeId, DataTable students)
        {
            Db.Transaction(run =>
            {
                // Students who already have an active row are skipped silently, and "S" comes back
                // however many rows were inserted.
                foreach (DataRow dr in students.Rows)
                    run("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate, AmountPayable, AmountPaid) " +
                        "select @roll, @route, @halt, cast(@d as date), @payable, @paid where not exists (" + ActiveRow + ")",
                        new object[] { "@roll", dr["RollNumber"], "@route", routeId, "@halt", haltId, "@d", DateOrNull(dr["Date"].ToString()),
                            "@payable", Convert.ToDecimal(dr["AmountPayable"]), "@paid", Convert.ToDecimal(dr["AmountPaid"]) });
            });
            return "S";
        }

        public string BulkTransportDeSubscription(string[] rollNos, string[] dates, string[] remarks)
        {
            Db.Transaction(run =>
            {
                // The loop runs to dates.Length, so rollNos and remarks must be at least that
                // long. A roll number with no active row changes nothing.
                for (int i = 0; i < dates.Length; i++)
                    run("update tblStudentHalts set IsActive = false, DeRegDate = cast(@d as date), Remarks = @remarks where RollNumber = @roll and IsActive",
                        new object[] { "@roll", rollNos[i], "@d", DateOrNull(dates[i]), "@remarks", remarks[i] });
            });
            return "S";
        }

        /// <summary>Routes, halts, route-halt pairs and every student with the route and halt of their
        /// active subscription (-1, -1 when they have none).</summary>
        public DataSet GetDataToImportTransportStudents()
        {
            // Returns four tables in this order. A null SerialNo means the left join found no
            // active row, which gives -1. An active row whose route or halt is null gives 0
            // instead.
            return Db.Tables("select RouteNo, RouteId from tblRoutes; select HaltName, Amount, HaltId from tblHalts; select RouteId, HaltId from tblRouteHalts; " +
                "select s.RollNumber as RollNo, case when h.SerialNo is null then -1 else coalesce(h.RouteId, 0) end as RouteId, " +
                "case when h.SerialNo is null then -1 else coalesce(h.HaltId, 0) end as HaltId " +
                "from tblStudents s left join tblStudentHalts h on h.RollNumber = s.RollNumber and h.IsActive");
        }

        public DataTable GetRoutesByHalt(int haltId)
        {
            return Db.Table("select r.RouteId, r.RouteNo from tblRoutes r join tblRouteHalts rh on rh.RouteId = r.RouteId where rh.HaltId = @id order by r.RouteNo", "@id", haltId);
        }

        /// <summary>A class's students with no active subscription; section 0 means every section.</summary>
        public DataTable GetStudents(int courseId, int semesterId, int branchId, int sectionId)
        {
            // A sectionId of 0 turns off the section filter. The not-exists test keeps only
            // students who are not subscribed.
            return Db.Table("select RollNumber as RollNo, StudentName from tblStudents where CourseId = @c and BranchId = @b and SemesterId = @s " +
                "and (@sec = 0 or SectionId = @sec) and not exists (select 1 from tblStudentHalts a where a.RollNumber = tblStudents.RollNumber and a.IsActive) order by RollNumber", "@c", courseId, "@b", branchId, "@s", semesterId, "@sec", sectionId);
        }

        /// <summary>The students (T0) and the staff (T1) subscribed at a halt of a route.</summary>
        public DataSet GetStudentsByRouteAndHalt(int routeId, int haltId)
        {
            // The lowercase aliases are the column names callers read.
            return Db.Tables("select s.RollNumber as rollno, s.StudentName as studentname from tblStudentHalts h join tblStudents s on s.RollNumber = h.RollNumber " +
                "where h.IsActive and h.RouteId = @r and h.HaltId = @h order by s.RollNumber; " +
                "select e.EmployeeCode as employeecode, e.EmployeeName as employeename from tblEmployeeHalts h join tblEmployees e on e.EmployeeId = h.EmployeeId " +
                "where h.IsActive and h.RouteId = @r and h.HaltId = @h order by e.EmployeeCode", "@r", routeId, "@h", haltId);
        }

        /// <summary>T0 the student (StudentName, Course, Branch, Semester), T1 their active subscription
        /// (IsHalt as the text 'true', Amount, AmountPaid); both empty for an unknown roll number.</summary>
        public DataSet GetStudentTransportDue(string rollNo)
        {
            // T0 comes from an inner join on the course, so a student without a matching course
            // also gives an empty T0. An empty T1 means the student has no active subscription.
            return Db.Tables("select s.StudentName, c.CourseName as Course, coalesce(b.Branch, '') as Branch, coalesce(m.SemesterName, '') as Semester " +
                "from tblStudents s join tblCourses c on c.CourseId = s.CourseId left join tblBranches b on b.BranchId = s.BranchId " +
                "left join tblSemesters m on m.SemesterId = s.SemesterId where s.RollNumber = @roll; " +
                "select 'true' as IsHalt, AmountPayable as Amount, AmountPaid from tblStudentHalts where RollNumber = @roll and IsActive", "@roll", rollNo);
        }

        public DataTable GetSudentHaltDetails(int routineId, int p2)
        {
            // Lists every active subscriber on the route, grouped by halt name and then by roll
            // number.
            return Db.Table("select s.RollNumber as RollNo, s.StudentName, t.HaltName as Halt from tblStudentHalts h join tblStudents s on s.RollNumber = h.RollNumber " +
                "join tblHalts t on t.HaltId = h.HaltId where h.IsActive and h.RouteId = @r order by t.HaltName, s.RollNumber", "@r", routineId);
        }

        public DataSet GetTransportDeRegisteredStudentsList(string fromDate, string toDate)
        {
            // The between test includes both end dates. An empty from or to date is sent as NULL,
            // and the comparison then matches no rows.
            return Db.Tables("select h.RollNumber as RollNo, s.StudentName, to_char(h.DeRegDate, 'DD/MM/YYYY') as Date, h.Remarks " +
                "from tblStudentHalts h join tblStudents s on s.RollNumber = h.RollNumber " +
                "where not h.IsActive and h.DeRegDate between cast(@f as date) and cast(@t as date) order by h.DeRegDate, h.RollNumber; " +
                "select e.EmployeeCode, e.EmployeeName, to_char(h.UnSubDate, 'DD/MM/YYYY') as Date, h.Remarks " +
                "from tblEmployeeHalts h join tblEmployees e on e.EmployeeId = h.EmployeeId " +
                "where not h.IsActive and h.UnSubDate between cast(@f as date) and cast(@t as date) order by h.UnSubDate, e.EmployeeCode",
                "@f", DateOrNull(fromDate), "@t", DateOrNull(toDate));
        }

        /// <summary>T0 the course's branches, T1 its semesters, T2 its students with an active
        /// subscription (the reports' StudentRows); branch or semester 0 means all.</summary>
        public DataSet GetTransportStudents(int courseId, int branchId, int semesterId)
        {
            // Because "and ..." is appended straight after StudentRows, that fragment must end
            // inside a where clause followed by a space.
            return Db.Tables("select BranchId, Branch from tblBranches where CourseId = @c and (@b = 0 or BranchId = @b) order by BranchId; " +
                "select SemesterId, SemesterName from tblSemesters where CourseId = @c and (@s = 0 or SemesterId = @s) order by SemesterId; " +
                StudentRows + "and s.CourseId = @c and (@b = 0 or s.BranchId = @b) and (@s = 0 or s.SemesterId = @s) order by s.RollNumber",
                "@c", courseId, "@b", branchId, "@s", semesterId);
        }

        /// <summary>A class's students with an active subscription; section 0 means every section.</summary>
        public DataTable GetTransportSubscribeStudents(int courseId, int branchId, int semesterId, int section)
        {
            // This is the mirror of GetStudents: exists instead of not exists.
            return Db.Table("select s.RollNumber as RollNo, s.StudentName from tblStudents s where s.CourseId = @c and s.BranchId = @b and s.SemesterId = @s " +
                "and (@sec = 0 or s.SectionId = @sec) and exists (select 1 from tblStudentHalts a where a.RollNumber = s.RollNumber and a.IsActive) order by s.RollNumber",
                "@c", courseId, "@b", branchId, "@s", semesterId, "@sec", section);
        }

        /// <summary>Inserts the rows as subscriptions; "" on success, else the error.</summary>
        public string ImportTransportStudents(DataTable rows)
        {
            try
            {
                Db.Transaction(run =>
                {
                    // No active-row check is made here. Each row needs the columns RollNumber,
                    // RouteId, HaltID, Date (a DateTime), AmountPayble and AmountPaid.
                    foreach (DataRow dr in rows.Rows)
                        run("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate, AmountPayable, AmountPaid) values (@roll, @route, @halt, @d, @payable, @paid)",
                            new object[] { "@roll", dr["RollNumber"], "@route", dr["RouteId"], "@halt", dr["HaltID"], "@d", ((DateTime)dr["Date"]).Date,
                                "@payable", Convert.ToDecimal(dr["AmountPayble"]), "@paid", Convert.ToDecimal(dr["AmountPaid"]) });
                });
                return "";
            }
            catch (Exception ex)
            {
                // Any failing row, a bad cast included, ends the whole import, and its message is
                // returned.
                return ex.Message;
            }
        }

        /// <summary>"S" when saved, "SA" when the same receipt (roll number, date, amount) is already taken.</summary>
        public string InsertTransportReceipt(string rollNo, string receiptDate, int amount)
        {
            object[] values = { "@roll", rollNo, "@d", DateOrNull(receiptDate), "@amount", amount };
            // Duplicates are detected on the exact triple of roll number, date and amount, and
            // this check runs before the subscription check.
            if (Db.Scalar("select 1 from tblTransportReceipts where RollNumber = @roll and ReceiptDate = cast(@d as date) and Amount = @amount", values) != null)
                return "SA";
            // ActiveRow reads only @roll; the other parameters in the array are passed along
            // unused.
            if (Db.Scalar(ActiveRow, values) == null)
                return "Student has not subscribed to transport";
            Db.Transaction(run =>
            {
                run("insert into tblTransportReceipts (RollNumber, ReceiptDate, Amount) values (@roll, cast(@d as date), @amount)", values);
                // The receipt and the AmountPaid increase are written together. For example, 500
                // already paid plus a receipt of 200 gives 700.
                run("update tblStudentHalts set AmountPaid = AmountPaid + @amount where RollNumber = @roll and IsActive", values);
            });
            return "S";
        }

        public string SetTransportDueDate(string dueDate)
        {
            // Keeps a single settings row with SettingId 1, inserting it the first time and
            // updating it after that; on conflict relies on SettingId being unique.
            Db.Execute("insert into tblTransportSettings (SettingId, DueDate) values (1, cast(@d as date)) on conflict (SettingId) do update set DueDate = excluded.DueDate",
                "@d", DateOrNull(dueDate));
            return "S";
        }

        public string StudentTransportDeSubscription(string rollNo, int refundAmount, string date, string remarks)
        {
            int n = Db.Execute("update tblStudentHalts set IsActive = false, DeRegDate = cast(@d as date), RefundAmount = @refund, Remarks = @remarks " +
                "where RollNumber = @roll and IsActive", "@roll", rollNo, "@d", DateOrNull(date), "@refund", refundAmount, "@remarks", remarks);
            // n is the number of active rows that were closed; 0 means the student had no
            // subscription.
            return n > 0 ? "S" : "Student has not subscribed to transport";
        }

        /// <summary>"S" when subscribed, "SA" when the student already has an active subscription.</summary>
        public string StudentTransportSubscription(string rollNo, int haltId, double amount, string date, char tranType, int routeId)
        {
            object[] values = { "@roll", rollNo, "@route", routeId, "@halt", haltId, "@d", DateOrNull(date), "@amount", amount, "@type", tranType.ToString() };
            // The roll number is checked first, then whether a subscription is already active.
            // AmountPaid is not set, so it takes the column's default.
            if (Db.Scalar("select 1 from tblStudents where RollNumber = @roll", values) == null)
                return "Invalid roll number";
            if (Db.Scalar(ActiveRow, values) != null)
                return "SA";
            Db.Execute("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate, AmountPayable, TransType) values (@roll, @route, @halt, cast(@d as date), @amount, @type)", values);
            return "S";
        }

        /// <summary>Runs the given statement, or the given batch statement by statement, then brings the riders
        /// onto their halt's route, in one transaction.</summary>
        public string UpdateStudentsHalt(string sql)
        {
            Db.Transaction(run =>
            {
                // Each statement from the batch runs with no parameters and in order, and the
                // rider realignment follows them.
                foreach (string statement in SqlBatch.Split(sql))
                    run(statement, new object[0]);
                run(RidersToHaltRoute, new object[0]);
            });
            return "S";
        }
    }
}
