using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public string DeleteExpenditureHead(int expId)
        {
            throw new NotImplementedException();
        }

        public string DeleteVehicleExpenditure(int serialNo)
        {
            throw new NotImplementedException();
        }

        public DataSet ExpenditureReport(int vehicleId, int expId, string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        public DataTable GetExpenditureHeads(int moduleId)
        {
            throw new NotImplementedException();
        }

        public DataTable getUnits()
        {
            throw new NotImplementedException();
        }

        public DataTable getVehicleExpenditure(int vehId, string billDate)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateExpenditureHead(char mode, int expId, string name, int moduleId)
        {
            throw new NotImplementedException();
        }

        public string InsertVehicleExpenditure(int serialNo, int vehId, int expId, string billNo, string billDate, double amount, string billedBy, double miscCharges, double qty, string units, string tranType, string remarks, string expHead)
        {
            throw new NotImplementedException();
        }

        public DataSet ShowAllVehiclesExpenditure(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }
    }
}
