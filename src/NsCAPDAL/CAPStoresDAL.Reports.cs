/*
 * Builds the transport reports: defaulters, riders by vehicle, halt or route, staff lists,
 * strength tables, vehicle logs and occupancy. StudentRows and EmployeeRows each end in an open
 * where on active subscriptions, so every method appends conditions that start with "and", then
 * its own order by. Multi-set methods join statements with semicolons and pass one set of
 * parameters that all of them read, and each result set's place in the DataSet follows statement
 * order.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        // Active student subscriptions with the student's class, route, vehicle, halt and amounts.
        const string StudentRows = "select s.RollNumber as RollNo, s.StudentName, s.MobileNumber, s.FatherMobileNumber, s.MotherMobileNumber, " +
            "sm.SemesterName, coalesce(b.Branch, '') as Branch, r.RouteNo, v.RegistrationNumber as VehicleNo, h.HaltName as Halt, sm.YearName, " +
            "sh.AmountPayable as Amount, sh.AmountPaid, sh.AmountPayable - sh.AmountPaid as BalanceAmount, sh.HaltId, s.BranchId, s.SemesterId " +
            "from tblStudentHalts sh join tblStudents s on s.RollNumber = sh.RollNumber join tblSemesters sm on sm.SemesterId = s.SemesterId " +
            "left join tblBranches b on b.BranchId = s.BranchId left join tblRoutes r on r.RouteId = sh.RouteId " +
            "left join tblVehicles v on v.VehicleId = r.VehicleId left join tblHalts h on h.HaltId = sh.HaltId where sh.IsActive ";

        // Active employee subscriptions with department, designation, route, vehicle and halt.
        const string EmployeeRows = "select e.EmployeeCode, e.EmployeeName, e.CellPhone, g.Designation, d.DepartmentCode, r.RouteNo, h.HaltName as Halt, " +
            "v.RegistrationNumber as VehicleNo, eh.HaltId, e.DepartmentId, to_char(eh.SubDate, 'DD/MM/YYYY') as doj " +
            "from tblEmployeeHalts eh join tblEmployees e on e.EmployeeId = eh.EmployeeId left join tblDepartments d on d.DepartmentId = e.DepartmentId " +
            "left join tblDesignations g on g.DesignationId = e.DesignationId left join tblRoutes r on r.RouteId = eh.RouteId " +
            "left join tblVehicles v on v.VehicleId = r.VehicleId left join tblHalts h on h.HaltId = eh.HaltId where eh.IsActive ";

        /// <summary>
        /// Keeps only a balance above zero: payable 5000 and paid 4500 leaves 500 and is listed,
        /// while a fully paid or overpaid balance is not.
        /// </summary>
        const string Owing = "and sh.AmountPayable - sh.AmountPaid > 0 ";

        /// <summary>Branches, semesters, then the class's students who still owe (0 = all branches/semesters).</summary>
        public DataSet GetTransportDefaultersList(int courseId, int branchId, int semesterId)
        {
            // A branch or semester id of 0 keeps all of the course's, for the lists and the
            // students alike, since all three statements read the same @c, @b and @s.
            return Db.Tables("select BranchId, Branch from tblBranches where CourseId = @c and (@b = 0 or BranchId = @b) order by Branch; " +
                "select SemesterId, SemesterName from tblSemesters where CourseId = @c and (@s = 0 or SemesterId = @s) order by SemesterId; " +
                StudentRows + Owing + "and s.CourseId = @c and (@b = 0 or s.BranchId = @b) and (@s = 0 or s.SemesterId = @s) order by s.RollNumber",
                "@c", courseId, "@b", branchId, "@s", semesterId);
        }

        public DataTable GetTransportDefaultersListByRoute(int routeId)
        {
            return Db.Table(StudentRows + Owing + "and sh.RouteId = @id order by s.RollNumber", "@id", routeId);
        }

        /// <summary>
        /// The vehicle is reached through the route, so a student whose route has no vehicle, or
        /// who has no route, is never listed.
        /// </summary>
        public DataTable GetTransportDefaultersListByVehicle(int vehicleId)
        {
            return Db.Table(StudentRows + Owing + "and r.VehicleId = @id order by r.RouteNo, s.RollNumber", "@id", vehicleId);
        }

        /// <summary>Employees who use transport, of one department or all (0); doj is the subscription date.</summary>
        public DataTable GetTransportStaff(int deptId)
        {
            return Db.Table(EmployeeRows + "and (@id = 0 or e.DepartmentId = @id) order by e.EmployeeName", "@id", deptId);
        }

        /// <summary>Routes, their halts, one row per student, courses, branches, and one row per semester.</summary>
        public DataSet GetTransportStrength()
        {
            // The third set is raw, one row per active student subscription with branch, semester,
            // gender, route and halt, and carries no counts. A semester whose YearName or
            // SemesterName is null gets a null label, as || with null yields null.
            return Db.Tables("select RouteId, RouteNo from tblRoutes order by RouteNo, RouteId; " +
                "select rh.RouteId, rh.HaltId, h.HaltName as Halt from tblRouteHalts rh join tblHalts h on h.HaltId = rh.HaltId order by rh.RouteId, h.HaltName; " +
                "select s.BranchId, s.SemesterId, s.Gender, sh.RouteId, sh.HaltId from tblStudentHalts sh join tblStudents s on s.RollNumber = sh.RollNumber where sh.IsActive; " +
                "select CourseId, CourseName from tblCourses order by CourseId; " +
                "select CourseId, BranchId, Branch from tblBranches order by CourseId, Branch; " +
                "select CourseId, SemesterId, YearName || ', ' || SemesterName as YearName from tblSemesters order by CourseId, SemesterId");
        }

        /// <summary>Students, then employees, on one vehicle.</summary>
        public DataSet GetTransportStudents(int vehicleId)
        {
            // Both statements read the one @id through the route's vehicle, so riders on a route
            // without a vehicle appear in neither set.
            return Db.Tables(StudentRows + "and r.VehicleId = @id order by r.RouteNo, h.HaltName, s.RollNumber; " +
                EmployeeRows + "and r.VehicleId = @id order by r.RouteNo, e.EmployeeName", "@id", vehicleId);
        }

        /// <summary>Students, then employees, at one halt or at every halt (0).</summary>
        public DataSet GetTransportStudentsByHalt(int haltId)
        {
            return Db.Tables(StudentRows + "and (@id = 0 or sh.HaltId = @id) order by s.RollNumber; " +
                EmployeeRows + "and (@id = 0 or eh.HaltId = @id) order by e.EmployeeName", "@id", haltId);
        }

        /// <summary>Students, then employees, on a route ('R') or on the routes from a start point (any other letter).</summary>
        public DataSet GetTransportStudentsByRoute(int id, char searchBy)
        {
            // The same condition text goes into both statements, so students and employees are
            // picked alike; because r comes from a left join, a rider without a route is left out.
            string where = searchBy == 'R' ? "and r.RouteId = @id " : "and r.StartPointId = @id ";
            return Db.Tables(StudentRows + where + "order by h.HaltName, s.RollNumber; " +
                EmployeeRows + where + "order by h.HaltName, e.EmployeeName", "@id", id);
        }

        /// <summary>A vehicle's (or every vehicle's, 0) log between two dates: each trip ('D'), or one line per vehicle (any other letter).</summary>
        public object GetVehicleLog(int vehicleId, string fromDate, string toDate, char reportType)
        {
            // Unlike the bill filters, a null date bound here gives no rows at all, because
            // between with a null bound is never true.
            string from = "from tblLogBook l join tblVehicles v on v.VehicleId = l.VehicleId where (@v = 0 or l.VehicleId = @v) " +
                "and l.TravelDate between cast(@f as date) and cast(@t as date) ";
            object[] values = { "@v", vehicleId, "@f", DateOrNull(fromDate), "@t", DateOrNull(toDate) };
            // Both shapes come back as a DataTable, whose column names are the lower-case aliases.
            if (reportType == 'D')
                return Db.Table("select to_char(l.TravelDate, 'DD/MM/YYYY') as traveldate, v.RegistrationNumber as vehicleno, l.StartPlace as startplace, " +
                    "l.DestinationPlace as destinationplace, l.StartReading as startreading, l.EndReading as endreading, l.EndReading - l.StartReading as km " +
                    from + "order by v.RegistrationNumber, l.TravelDate, l.StartReading", values);
            // Gives one line per vehicle: two trips reading 100 to 150 and 150 to 230 give trips
            // 2, start 100, end 230 and km 130, where km sums each trip's end less start.
            return Db.Table("select v.RegistrationNumber as vehicleno, count(*) as trips, min(l.StartReading) as startreading, max(l.EndReading) as endreading, " +
                "sum(l.EndReading - l.StartReading) as km " + from + "group by v.RegistrationNumber order by v.RegistrationNumber", values);
        }

        /// <summary>Each vehicle's capacity and the students and staff who ride it.</summary>
        public object GetVehicleOccupancy()
        {
            // Every vehicle is listed, even with no riders (both counts 0), and a null capacity
            // reads 0; each count runs over active subscriptions whose route uses that vehicle.
            return Db.Table("select v.RegistrationNumber as vehicleno, coalesce(v.Capacity, 0) as capacity, " +
                "(select count(*) from tblStudentHalts sh join tblRoutes r on r.RouteId = sh.RouteId where sh.IsActive and r.VehicleId = v.VehicleId) as students, " +
                "(select count(*) from tblEmployeeHalts eh join tblRoutes r on r.RouteId = eh.RouteId where eh.IsActive and r.VehicleId = v.VehicleId) as staff " +
                "from tblVehicles v order by v.RegistrationNumber");
        }
    }
}
