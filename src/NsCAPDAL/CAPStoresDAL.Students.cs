using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public string AssignHaltToStudents(int haltId, int routeId, DataTable students)
        {
            throw new NotImplementedException();
        }

        public string BulkTransportDeSubscription(string[] rollNos, string[] dates, string[] remarks)
        {
            throw new NotImplementedException();
        }

        public DataSet GetDataToImportTransportStudents()
        {
            throw new NotImplementedException();
        }

        public DataTable GetRoutesByHalt(int haltId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetStudents(int courseId, int semesterId, int branchId, int p4)
        {
            throw new NotImplementedException();
        }

        public DataSet GetStudentsByRouteAndHalt(int routeId, int haltId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetStudentTransportDue(string rollNo)
        {
            throw new NotImplementedException();
        }

        public DataTable GetSudentHaltDetails(int routineId, int p2)
        {
            throw new NotImplementedException();
        }

        public DataSet GetTransportDeRegisteredStudentsList(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        public DataSet GetTransportStudents(int courseId, int branchId, int semesterId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetTransportSubscribeStudents(int courseId, int branchId, int semesterId, int section)
        {
            throw new NotImplementedException();
        }

        public string ImportTransportStudents(DataTable rows)
        {
            throw new NotImplementedException();
        }

        public string InsertTransportReceipt(string rollNo, string receiptDate, int amount)
        {
            throw new NotImplementedException();
        }

        public string SetTransportDueDate(string dueDate)
        {
            throw new NotImplementedException();
        }

        public string StudentTransportDeSubscription(string rollNo, int refundAmount, string date, string remarks)
        {
            throw new NotImplementedException();
        }

        public string StudentTransportSubscription(string rollNo, int haltId, double amount, string date, char tranType, int routeId)
        {
            throw new NotImplementedException();
        }

        public string UpdateStudentsHalt(string sql)
        {
            throw new NotImplementedException();
        }
    }
}
