using System;
using System.Data;

namespace NsCAPDAL
{
    public class CAPAdminDAL
    {
        /// <summary>Lists one department, or all of them when given 0.</summary>
        public DataTable GetDepartments(int id)
        {
            return Db.Table("select DepartmentId, DepartmentCode, DepartmentName from tblDepartments where @id = 0 or DepartmentId = @id order by DepartmentName", "@id", id);
        }

        /// <summary>Lists one designation, or all of them when given 0.</summary>
        public DataTable GetDesignations(int id)
        {
            return Db.Table("select DesignationId, Designation from tblDesignations where @id = 0 or DesignationId = @id order by Designation", "@id", id);
        }
    }
}
