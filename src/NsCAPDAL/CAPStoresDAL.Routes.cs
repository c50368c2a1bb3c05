using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public string DeleteDriver(int driverId)
        {
            throw new NotImplementedException();
        }

        public string DeleteHalt(int haltId)
        {
            throw new NotImplementedException();
        }

        public string DeleteRoute(int routeId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetDriversList()
        {
            throw new NotImplementedException();
        }

        public DataTable GetHaltNames()
        {
            throw new NotImplementedException();
        }

        public DataTable GetHalts()
        {
            throw new NotImplementedException();
        }

        public DataTable GetHaltsByRoute(int routeId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetHaltSearchResult(string location)
        {
            throw new NotImplementedException();
        }

        public DataSet GetRoutesAndHalts(int routeId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetRoutesList()
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateDriver(int driverId, int employeeId, string code, string name, string address, string mobileNo, string dob, string doj, string licenceNo, string validDate, double experience)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateHalt(int haltId, string haltName, double amount)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateRoute(int routeId, string routeNo, int vehicleId, int startPointId, int driverId, DataTable halts)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateRoutesAndHalts(int routeId, string routeNo, int vehId, string startPoint, string haltNames, string amounts, string times, string driverName, string mobileNo, string haltIds)
        {
            throw new NotImplementedException();
        }

        public string UpdateHaltRoute(string sql)
        {
            throw new NotImplementedException();
        }
    }
}
