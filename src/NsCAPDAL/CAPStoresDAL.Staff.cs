using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        public DataTable GetEmployees_TransportSubscribed(int routeId, int haltId)
        {
            throw new NotImplementedException();
        }
    }
}
