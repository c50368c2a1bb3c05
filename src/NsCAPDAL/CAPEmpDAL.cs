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

        public DataTable getEmployeesNotSubScribedForTransport(int deptId, int desigId, string excludeIds)
        {
            throw new NotImplementedException();
        }

        public string InsertEmployeeSubscriptions(DataTable rows)
        {
            throw new NotImplementedException();
        }

        public string UnsubscribeEmployees(string empIds, string route, string halt, string remarks)
        {
            throw new NotImplementedException();
        }
    }
}
