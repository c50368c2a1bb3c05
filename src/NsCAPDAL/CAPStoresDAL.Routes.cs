/*
 * Keeps routes, halts, drivers and the links between routes and halts, and resolves halts and
 * drivers typed in as names. Read queries share the RoutesSql and RouteHaltsSql fragments, which
 * callers extend with their own where and order clauses. Both route-save entry points feed
 * SaveRoute, one from a DataTable and one from comma lists. SaveRoute writes the route row, clears
 * the route's links and any link of the incoming halts, and inserts the new links. It then runs
 * RidersToHaltRoute so that active student and staff subscriptions follow their halt;
 * UpdateHaltRoute ends the same way.
 */
using System;
using System.Data;
using System.Linq;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        // Routes with both forms of start point and driver (C1/C6): RouteAndHalts prints the first six
        // columns, the other callers read the ids and EventStatus by name.
        const string RoutesSql = "select r.RouteId, r.RouteNo, coalesce(v.RegistrationNumber, '') as VehicleNo, coalesce(sp.HaltName, '') as StartPoint, " +
            "coalesce(d.DriverName, '') as DriverName, coalesce(d.MobileNo, '') as MobileNo, coalesce(r.StartPointId, 0) as StartPointId, " +
            "coalesce(r.DriverId, 0) as DriverId, r.EventStatus from tblRoutes r left join tblVehicles v on v.VehicleId = r.VehicleId " +
            "left join tblHalts sp on sp.HaltId = r.StartPointId left join tblDrivers d on d.DriverId = r.DriverId";

        /// <summary>
        /// One row per route-halt link, with a missing BusTime given as ''. It has no where clause,
        /// so callers append " where ..." or wrap it as a derived table, and it exposes the halt
        /// name only under the alias Halt.
        /// </summary>
        const string RouteHaltsSql = "select rh.RouteId, rh.HaltId, h.HaltName as Halt, rh.Amount, coalesce(rh.BusTime, '') as BusTime " +
            "from tblRouteHalts rh join tblHalts h on h.HaltId = rh.HaltId";

        // Brings the active student and staff subscriptions onto the route that their halt is now on,
        // once a halt has left their route (run after each halt or route move, in its transaction).
        const string RidersUpdate = " a set RouteId = rh.RouteId from tblRouteHalts rh where a.IsActive and rh.HaltId = a.HaltId " +
            "and not exists (select 1 from tblRouteHalts o where o.HaltId = a.HaltId and o.RouteId = a.RouteId)";
        /// <summary>
        /// A PostgreSQL data-modifying CTE updates the students in the with part and the staff in
        /// the main statement, all in one statement. RidersUpdate begins with " a set" so that it
        /// splices in after either table name and gives it the alias a. For example, a student on
        /// route 2 at halt 7, after halt 7 moves to route 5, has no (7, 2) link left and gets
        /// RouteId 5. Subscribers whose halt is on no route keep their route.
        /// </summary>
        const string RidersToHaltRoute = "with s as (update tblStudentHalts" + RidersUpdate + ") update tblEmployeeHalts" + RidersUpdate;

        public string DeleteDriver(int driverId)
        {
            return Db.Run("delete from tblDrivers where DriverId = @id", "@id", driverId);
        }

        public string DeleteHalt(int haltId)
        {
            object[] id = { "@id", haltId };
            // The link rows go before the halt row, so no tblRouteHalts row is left pointing at a
            // deleted halt; DeleteRoute below uses the same order.
            return Db.Run(run => { run("delete from tblRouteHalts where HaltId = @id", id); run("delete from tblHalts where HaltId = @id", id); });
        }

        public string DeleteRoute(int routeId)
        {
            object[] id = { "@id", routeId };
            return Db.Run(run => { run("delete from tblRouteHalts where RouteId = @id", id); run("delete from tblRoutes where RouteId = @id", id); });
        }

        public DataTable GetDriversList()
        {
            // Blank optional columns come back as 0 or ''. Dates are DD/MM/YYYY text, and a null
            // date stays null because to_char of null is null.
            return Db.Table("select DriverId, coalesce(EmployeeId, 0) as EmployeeId, coalesce(DriverCode, '') as DriverCode, DriverName, coalesce(CorrespondAddress, '') as CorrespondAddress, " +
                "coalesce(MobileNo, '') as MobileNo, to_char(DOB, 'DD/MM/YYYY') as DOB, to_char(DOJ, 'DD/MM/YYYY') as DOJ, coalesce(LicenceNo, '') as LicenceNo, " +
                "to_char(ValidDate, 'DD/MM/YYYY') as ValidDate, coalesce(Experience, 0) as Experience from tblDrivers order by DriverName");
        }

        public DataTable GetHaltNames()
        {
            return Db.Table("select HaltId, HaltName, Amount from tblHalts order by HaltName");
        }

        public DataTable GetHalts()
        {
            return Db.Table("select HaltName as Halt, Amount from tblHalts order by HaltName");
        }

        public DataTable GetHaltsByRoute(int routeId)
        {
            // The derived table lets the outer query sort by the alias Halt and leave out RouteId.
            return Db.Table("select HaltId, Halt, Amount, BusTime from (" + RouteHaltsSql + " where rh.RouteId = @id) t order by Halt", "@id", routeId);
        }

        public DataTable GetHaltSearchResult(string location)
        {
            // Case-insensitive substring match. An empty location matches every linked halt, and a
            // % or _ in it acts as an ilike wildcard.
            return Db.Table("select r.RouteId, r.RouteNo, h.Halt, r.StartPoint from (" + RouteHaltsSql + ") h join (" + RoutesSql + ") r on r.RouteId = h.RouteId " +
                "where h.Halt ilike '%' || @loc || '%' order by r.RouteNo, h.Halt", "@loc", location);
        }

        public DataSet GetRoutesAndHalts(int routeId)
        {
            // Two result sets: table 0 holds the routes and table 1 the links. A routeId of 0
            // matches every route through the "@id = 0 or" test.
            return Db.Tables(RoutesSql + " where @id = 0 or r.RouteId = @id order by r.RouteNo; " + RouteHaltsSql + " where @id = 0 or rh.RouteId = @id order by h.HaltName", "@id", routeId);
        }

        public DataTable GetRoutesList()
        {
            return Db.Table(RoutesSql + " order by r.RouteNo");
        }

        public string InsertUpdateDriver(int driverId, int employeeId, string code, string name, string address, string mobileNo, string dob, string doj, string licenceNo, string validDate, double experience)
        {
            object[] v = { "@id", driverId, "@emp", employeeId, "@code", code, "@name", name, "@addr", address, "@mob", mobileNo, "@dob", DateOrNull(dob),
                "@doj", DateOrNull(doj), "@lic", licenceNo, "@valid", DateOrNull(validDate), "@exp", experience };
            // A driverId of 0 inserts and anything else updates. An employeeId of 0 is stored as
            // NULL, and an empty date is sent as NULL so the date casts do not fail.
            return Db.Run(driverId == 0
                ? "insert into tblDrivers (EmployeeId, DriverCode, DriverName, CorrespondAddress, MobileNo, DOB, DOJ, LicenceNo, ValidDate, Experience) " +
                  "values (nullif(@emp, 0), @code, @name, @addr, @mob, cast(@dob as date), cast(@doj as date), @lic, cast(@valid as date), @exp)"
                : "update tblDrivers set EmployeeId = nullif(@emp, 0), DriverCode = @code, DriverName = @name, CorrespondAddress = @addr, MobileNo = @mob, DOB = cast(@dob as date), " +
                  "DOJ = cast(@doj as date), LicenceNo = @lic, ValidDate = cast(@valid as date), Experience = @exp where DriverId = @id", v);
        }

        public string InsertUpdateHalt(int haltId, string haltName, double amount)
        {
            object[] v = { "@id", haltId, "@name", haltName, "@amt", amount };
            return Db.Run(haltId == 0 ? "insert into tblHalts (HaltName, Amount) values (@name, @amt)"
                : "update tblHalts set HaltName = @name, Amount = @amt where HaltId = @id", v);
        }

        public string InsertUpdateRoute(int routeId, string routeNo, int vehicleId, int startPointId, int driverId, DataTable halts)
        {
            // Builds three parallel arrays in row order, so position i of each array describes the
            // same halt for SaveRoute.
            return SaveRoute(routeId, routeNo, vehicleId, startPointId, driverId, halts.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["HaltID"])).ToArray(),
                halts.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Amount"])).ToArray(), halts.Rows.Cast<DataRow>().Select(r => r["BusTime"].ToString()).ToArray());
        }

        /// <summary>Saves the route (a new one when routeId is 0) and gives it these halts, taking each
        /// off any other route (a halt is on one route at a time).</summary>
        static string SaveRoute(int routeId, string routeNo, int vehicleId, int startPointId, int driverId, int[] haltIds, decimal[] amounts, string[] times)
        {
            // The arrays go in as parameters that the SQL uses as PostgreSQL arrays, through any()
            // and unnest().
            object[] v = { "@id", routeId, "@no", routeNo, "@veh", vehicleId, "@sp", startPointId, "@dr", driverId, "@halts", haltIds, "@amts", amounts, "@times", times };
            return Db.Run(run =>
            {
                // A vehicle, start point or driver of 0 is stored as NULL.
                run(routeId == 0 ? "insert into tblRoutes (RouteNo, VehicleId, StartPointId, DriverId) values (@no, nullif(@veh, 0), nullif(@sp, 0), nullif(@dr, 0))"
                    : "update tblRoutes set RouteNo = @no, VehicleId = nullif(@veh, 0), StartPointId = nullif(@sp, 0), DriverId = nullif(@dr, 0) where RouteId = @id", v);
                // Deletes this route's old links and every link of the incoming halts on other
                // routes, which keeps each halt on a single route. For example, saving route 2
                // with halts {3, 4} removes (2, 1) and (5, 3).
                run("delete from tblRouteHalts where RouteId = @id or HaltId = any(@halts)", v);
                // lastval() is the new route's id when routeId is 0.
                run("insert into tblRouteHalts (RouteId, HaltId, Amount, BusTime) select coalesce(nullif(@id, 0), lastval()), h, a, t from unnest(@halts, @amts, @times) as x(h, a, t)", v);
                // This has to run after the links are rewritten so that riders of moved halts find
                // their new route.
                run(RidersToHaltRoute, new object[0]);
            });
        }

        public string InsertUpdateRoutesAndHalts(int routeId, string routeNo, int vehId, string startPoint, string haltNames, string amounts, string times, string driverName, string mobileNo, string haltIds)
        {
            // The lists are split by position. Blank names are skipped, but their index is kept so
            // that amounts, times and ids still line up. For example, names "A,,B" give the
            // indexes {0, 2}.
            string[] names = haltNames.Split(','), amts = amounts.Split(','), tms = times.Split(','), ids = haltIds.Split(',');
            var halts = Enumerable.Range(0, names.Length).Where(i => names[i].Trim() != "").ToArray();
            // A blank name gives driver 0, which is stored as NULL. Otherwise the lowest DriverId
            // whose name matches case-insensitively gets the new mobile number and is used. When
            // that update returns nothing, the ?? falls through to inserting a new driver.
            int driverId = driverName.Trim() == "" ? 0 : Convert.ToInt32(Db.Scalar("update tblDrivers set MobileNo = @mob where DriverId = (select min(DriverId) from tblDrivers where lower(DriverName) = lower(@name)) returning DriverId",
                "@name", driverName.Trim(), "@mob", mobileNo) ?? Db.Scalar("insert into tblDrivers (DriverName, MobileNo) values (@name, @mob) returning DriverId", "@name", driverName.Trim(), "@mob", mobileNo));
            // The start point is resolved by name only, with id 0 and amount 0. Each halt uses its
            // listed id when one is present; a blank or missing id is 0.
            return SaveRoute(routeId, routeNo, vehId, HaltId(0, startPoint, 0), driverId, halts.Select(i => HaltId(i < ids.Length && ids[i] != "" ? int.Parse(ids[i]) : 0, names[i], Amount(amts, i))).ToArray(),
                halts.Select(i => Amount(amts, i)).ToArray(), halts.Select(i => i < tms.Length ? tms[i].Trim() : "").ToArray());
        }

        static decimal Amount(string[] amounts, int i)
        {
            // A missing or blank entry gives 0. Other text goes to decimal.Parse, which throws if
            // the text is not a number.
            return i < amounts.Length && amounts[i].Trim() != "" ? decimal.Parse(amounts[i]) : 0;
        }

        /// <summary>The halt given by id (renamed to the name) or else by name, added when new; 0 for no name.</summary>
        static int HaltId(int haltId, string name, decimal amount)
        {
            name = name.Trim();
            if (name == "") return 0;
            // A positive id renames the halt and keeps it only if the update touched a row; an id
            // that is not found falls back to the name lookup.
            if (haltId > 0 && Db.Execute("update tblHalts set HaltName = @name where HaltId = @id", "@name", name, "@id", haltId) > 0) return haltId;
            // min() over no rows yields NULL, and "as int?" turns a DBNull result into null, so
            // the ?? reaches the insert. An existing name reuses the lowest matching HaltId and
            // leaves its Amount unchanged.
            return Convert.ToInt32(Db.Scalar("select min(HaltId) from tblHalts where lower(HaltName) = lower(@name)", "@name", name) as int?
                ?? Db.Scalar("insert into tblHalts (HaltName, Amount) values (@name, @amt) returning HaltId", "@name", name, "@amt", amount));
        }

        public string UpdateHaltRoute(string sql)
        {
            // The caller's statement runs with no parameters and is followed by the rider
            // realignment.
            return Db.Run(run => { run(sql, new object[0]); run(RidersToHaltRoute, new object[0]); });
        }
    }
}
