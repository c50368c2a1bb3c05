using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public DataSet GetTransportDefaultersList(int courseId, int branchId, int semesterId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetTransportDefaultersListByRoute(int routeId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetTransportDefaultersListByVehicle(int vehicleId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetTransportStaff(int deptId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetTransportStrength()
        {
            throw new NotImplementedException();
        }

        public DataSet GetTransportStudents(int vehicleId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetTransportStudentsByHalt(int haltId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetTransportStudentsByRoute(int id, char searchBy)
        {
            throw new NotImplementedException();
        }

        public object GetVehicleLog(int vehicleId, string fromDate, string toDate, char reportType)
        {
            throw new NotImplementedException();
        }

        public object GetVehicleOccupancy()
        {
            throw new NotImplementedException();
        }
    }
}
