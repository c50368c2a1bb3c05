using System;
using System.Data;

namespace NsCAPDAL
{
    public class CAPEmpDAL
    {
        /// <summary>Lists a department's employees (flag 'N': all of them, by name).</summary>
        public DataTable GetEmployeeList(int deptId, char flag)
        {
            return Db.Table("select EmployeeId, EmployeeCode, EmployeeName, CorrespondenceAddress, to_char(DOB, 'DD/MM/YYYY') as dob, " +
                "to_char(DOJ, 'DD/MM/YYYY') as doj, CellPhone from tblEmployees where DepartmentId = @dept order by EmployeeName", "@dept", deptId);
        }

        /// <summary>Employees without an active subscription (0 = all departments/designations),
        /// less the comma-separated ids in excludeIds; null when there are none.</summary>
        public DataTable getEmployeesNotSubScribedForTransport(int deptId, int desigId, string excludeIds)
        {
            DataTable dt = Db.Table("select e.EmployeeId, e.EmployeeCode, e.EmployeeName, d.DepartmentName, g.Designation from tblEmployees e " +
                "join tblDepartments d on d.DepartmentId = e.DepartmentId join tblDesignations g on g.DesignationId = e.DesignationId " +
                "where (@dept = 0 or e.DepartmentId = @dept) and (@desig = 0 or e.DesignationId = @desig) and e.EmployeeId <> all(@ids) " +
                "and not exists (select 1 from tblEmployeeHalts h where h.EmployeeId = e.EmployeeId and h.IsActive) order by e.EmployeeName",
                "@dept", deptId, "@desig", desigId, "@ids", Ids(excludeIds));
            return dt.Rows.Count > 0 ? dt : null;
        }

        /// <summary>Subscribes each row's employee at its route and halt; one already subscribed is left as is.</summary>
        public string InsertEmployeeSubscriptions(DataTable rows)
        {
            return Db.Run(delegate(Func<string, object[], int> run)
            {
                foreach (DataRow r in rows.Rows)
                    run("insert into tblEmployeeHalts (EmployeeId, RouteId, HaltId, SubDate, Amount) select @emp, @route, @halt, cast(@date as date), @amount " +
                        "where not exists (select 1 from tblEmployeeHalts where EmployeeId = @emp and IsActive)",
                        new object[] { "@emp", Convert.ToInt32(r["EmployeeId"]), "@route", Convert.ToInt32(r["RouteId"]), "@halt", Convert.ToInt32(r["HaltId"]),
                            "@date", r["Date"], "@amount", Convert.ToDecimal(r["Amount"]) });
            });
        }

        /// <summary>Ends the active subscriptions at the route and halt of the comma-separated employee ids, today, with the remarks.</summary>
        public string UnsubscribeEmployees(string empIds, string route, string halt, string remarks)
        {
            try
            {
                Db.Execute("update tblEmployeeHalts set IsActive = false, UnSubDate = @today, Remarks = @remarks " +
                    "where IsActive and RouteId = @route and HaltId = @halt and EmployeeId = any(@ids)",
                    "@today", General.ConvertUTCTimeToIndianTime().Date, "@remarks", remarks, "@route", int.Parse(route), "@halt", int.Parse(halt), "@ids", Ids(empIds));
                return "S";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        static int[] Ids(string list)
        {
            return Array.ConvertAll((list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => int.Parse(s.Trim()));
        }
    }
}
