using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public DataTable GetInsuranceReceipts(int vehicleId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetVehicleInsuranceDetails(int vehId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetVehicleInsuranceRenewalDetails()
        {
            throw new NotImplementedException();
        }

        public DataTable GetVehiclePremiumPeriodicity(string policyNo)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateVehicleInsuranceDetails(int vehId, string policyNo, string policyName, string companyName, int premium, int matureAmt, char matureTerm, string conditions, string benefits, string fromDate, string toDate, string insrCode, string insrName, decimal totalPremium, decimal totalVehValue, string certNo)
        {
            throw new NotImplementedException();
        }

        public string InsertVehicleInsuranceReceipt(int vehId, string receiptNo, string receiptDate, int amount)
        {
            throw new NotImplementedException();
        }

        public string InsertVehicleInsuranceReceipt(int vehId, string receiptNo, string receiptDate, int amount, string fromDate, string toDate, string policyNo, int userId)
        {
            throw new NotImplementedException();
        }
    }
}
