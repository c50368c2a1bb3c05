/*
 * Lists the employees whose active subscription is at the given route and halt, with the
 * subscription's Amount and its SubDate as DD/MM/YYYY text, sorted by name.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        /// <summary>The employees actively subscribed at the route's halt.</summary>
        public DataTable GetEmployees_TransportSubscribed(int routeId, int haltId)
        {
            return Db.Table("select e.EmployeeId, e.EmployeeCode, e.EmployeeName, h.Amount, to_char(h.SubDate, 'DD/MM/YYYY') as SubDate " +
                "from tblEmployeeHalts h join tblEmployees e on e.EmployeeId = h.EmployeeId " +
                "where h.IsActive and h.RouteId = @route and h.HaltId = @halt order by e.EmployeeName", "@route", routeId, "@halt", haltId);
        }
    }
}
