using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public string DeleteLogBook(int serialNo)
        {
            throw new NotImplementedException();
        }

        public string DeleteVehicleRenewal(int vehicleId, int headId, int serialNo, string renewDate, string dueDate, double paidAmount)
        {
            throw new NotImplementedException();
        }

        public string DeleteVehicleRenewalHead(int headId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetMeterReadingByDate(int vehicleId, string travelDate)
        {
            throw new NotImplementedException();
        }

        public DataTable GetVehicleFitnessList(int vehId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetVehicleRenewalDetails(int vehicleId, int headId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetVehicleRenewalHeads()
        {
            throw new NotImplementedException();
        }

        public DataSet GetVehicleRenewalRecord()
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateLogBook(int serialNo, int vehId, string travelDate, int startReading, int endReading, string startPlace, string destPlace)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateVehicleFitness(int serialNo, int vehId, string fcNo, string fromDate, string toDate, int amount)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateVehicleRenewalHead(int headId, string headName)
        {
            throw new NotImplementedException();
        }

        public string SaveVehicleRenewalPayment(int vehicleId, int headId, string paymentDate, double amount, string nextRenewalDate, int userId, string dueDate)
        {
            throw new NotImplementedException();
        }
    }
}
