/*
 * Stores vehicle bills and the expenditure heads they are filed under, and reads them back as
 * lists and as multi-result report batches. The BillFilter text is spliced into several statements
 * of one batch and fed by BillParams, so one set of vehicle, head and date values narrows every
 * statement alike, and the vehicle and head lists show only those with a matching bill. Write
 * methods return "S" once their statement has run, and "SA" when a head's name is already taken.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        // Bills between two dates ("" = no bound), of one vehicle and head (0 = all).
        const string BillFilter = "(@veh = 0 or e.VehicleId = @veh) and (@exp = 0 or e.ExpenditureId = @exp) " +
            "and (cast(@from as date) is null or e.BillDate >= cast(@from as date)) and (cast(@to as date) is null or e.BillDate <= cast(@to as date))";

        /// <summary>
        /// The values alternate name, value, and the four names are exactly those BillFilter reads,
        /// so any statement holding the filter can take this array as it is.
        /// </summary>
        static object[] BillParams(int vehicleId, int expId, string fromDate, string toDate)
        {
            return new object[] { "@veh", vehicleId, "@exp", expId, "@from", DateOrNull(fromDate), "@to", DateOrNull(toDate) };
        }

        /// <summary>
        /// Returns S whether or not a row matched the id, since the count Db.Execute gives back is
        /// not read.
        /// </summary>
        public string DeleteExpenditureHead(int expId)
        {
            Db.Execute("delete from tblExpenditureHeads where ExpenditureId = @id", "@id", expId);
            return "S";
        }

        public string DeleteVehicleExpenditure(int serialNo)
        {
            Db.Execute("delete from tblVehicleExpenditure where SerialNo = @id", "@id", serialNo);
            return "S";
        }

        /// <summary>
        /// Four result sets in statement order: vehicles, then heads, that have a bill passing the
        /// filter; the bills themselves, with a null Qty as 0 and null Units as ''; and log book
        /// trips, whose MeterReading is EndReading minus StartReading. The trips are narrowed by
        /// vehicle and dates only, not by head.
        /// </summary>
        public DataSet ExpenditureReport(int vehicleId, int expId, string fromDate, string toDate)
        {
            return Db.Tables(
                "select v.RegistrationNumber, v.VehicleId from tblVehicles v where exists (select 1 from tblVehicleExpenditure e where e.VehicleId = v.VehicleId and " + BillFilter + ") order by v.RegistrationNumber;" +
                "select h.ExpenditureName, h.ExpenditureId from tblExpenditureHeads h where exists (select 1 from tblVehicleExpenditure e where e.ExpenditureId = h.ExpenditureId and " + BillFilter + ") order by h.ExpenditureName;" +
                "select e.ExpenditureId, e.VehicleId, e.BillAmount, cast(coalesce(e.Qty, 0) as float8) as Qty, coalesce(e.Units, '') as Units, to_char(e.BillDate, 'DD/MM/YYYY') as BDate, " +
                "e.BillNumber, e.BilledBy, e.Remarks from tblVehicleExpenditure e where " + BillFilter + " order by e.BillDate, e.SerialNo;" +
                "select l.VehicleId, to_char(l.TravelDate, 'DD/MM/YYYY') as DOT, l.EndReading - l.StartReading as MeterReading from tblLogBook l " +
                "where (@veh = 0 or l.VehicleId = @veh) and (cast(@from as date) is null or l.TravelDate >= cast(@from as date)) and (cast(@to as date) is null or l.TravelDate <= cast(@to as date)) order by l.TravelDate, l.SerialNo",
                BillParams(vehicleId, expId, fromDate, toDate));
        }

        public DataTable GetExpenditureHeads(int moduleId)
        {
            return Db.Table("select ExpenditureId, ExpenditureName from tblExpenditureHeads where ModuleId = @m order by ExpenditureName", "@m", moduleId);
        }

        public DataTable getUnits()
        {
            return Db.Table("select UnitName from tblUnits order by UnitName");
        }

        /// <summary>
        /// When the date value is null, every bill of the vehicle is listed; the left join keeps
        /// bills whose head has no row, with a null ExpenditureName.
        /// </summary>
        public DataTable getVehicleExpenditure(int vehId, string billDate)
        {
            return Db.Table("select e.SerialNo, v.RegistrationNumber as VehicleNo, h.ExpenditureName, e.BillNumber, to_char(e.BillDate, 'DD/MM/YYYY') as BillDate, " +
                "e.BillAmount, e.Remarks, e.BilledBy, e.MiscCharges, cast(coalesce(e.Qty, 0) as float8) as Qty, e.Units from tblVehicleExpenditure e " +
                "join tblVehicles v on v.VehicleId = e.VehicleId left join tblExpenditureHeads h on h.ExpenditureId = e.ExpenditureId " +
                "where e.VehicleId = @veh and (cast(@d as date) is null or e.BillDate = cast(@d as date)) order by e.BillDate, e.SerialNo",
                "@veh", vehId, "@d", DateOrNull(billDate));
        }

        /// <summary>
        /// The name is trimmed and compared without case within its module, so saving ' diesel '
        /// where 'Diesel' exists returns SA and writes nothing. On update ('u') the head's own id
        /// is left out of that count, so it can keep its name; any other mode inserts. The name
        /// must not be null, as Trim is called on it.
        /// </summary>
        public string InsertUpdateExpenditureHead(char mode, int expId, string name, int moduleId)
        {
            name = name.Trim();
            if (Convert.ToInt64(Db.Scalar("select count(*) from tblExpenditureHeads where ModuleId = @m and lower(ExpenditureName) = lower(@n) and ExpenditureId <> @id",
                "@m", moduleId, "@n", name, "@id", mode == 'u' ? expId : 0)) > 0)
                return "SA";
            if (mode == 'u')
                Db.Execute("update tblExpenditureHeads set ExpenditureName = @n where ExpenditureId = @id", "@n", name, "@id", expId);
            else
                Db.Execute("insert into tblExpenditureHeads (ExpenditureName, ModuleId) values (@n, @m)", "@n", name, "@m", moduleId);
            return "S";
        }

        public string InsertVehicleExpenditure(int serialNo, int vehId, int expId, string billNo, string billDate, double amount, string billedBy, double miscCharges, double qty, string units, string tranType, string remarks, string expHead)
        {
            object[] values = { "@sl", serialNo, "@veh", vehId, "@exp", expId, "@no", billNo, "@d", DateOrNull(billDate), "@amt", amount, "@by", billedBy,
                "@misc", miscCharges, "@qty", qty, "@units", units, "@type", tranType, "@rem", remarks };
            if (serialNo == 0)
                Db.Execute("insert into tblVehicleExpenditure (VehicleId, ExpenditureId, BillNumber, BillDate, BillAmount, BilledBy, MiscCharges, Qty, Units, TranType, Remarks) " +
                    "values (@veh, @exp, @no, cast(@d as date), @amt, @by, @misc, @qty, @units, @type, @rem)", values);
            else
                Db.Execute("update tblVehicleExpenditure set VehicleId = @veh, ExpenditureId = @exp, BillNumber = @no, BillDate = cast(@d as date), BillAmount = @amt, BilledBy = @by, " +
                    "MiscCharges = @misc, Qty = @qty, Units = @units, TranType = @type, Remarks = @rem where SerialNo = @sl", values);
            return "S";
        }

        /// <summary>
        /// Has the same three-set shape as the report, with every vehicle and head (0, 0) and only
        /// the date bounds: vehicles and heads with a bill in range, then one summed amount per
        /// head and vehicle pair, so a pair with no bill has no row.
        /// </summary>
        public DataSet ShowAllVehiclesExpenditure(string fromDate, string toDate)
        {
            return Db.Tables(
                "select v.RegistrationNumber as BusNo, v.VehicleId from tblVehicles v where exists (select 1 from tblVehicleExpenditure e where e.VehicleId = v.VehicleId and " + BillFilter + ") order by v.RegistrationNumber;" +
                "select h.ExpenditureName as ExpHead, h.ExpenditureId as ExpId from tblExpenditureHeads h where exists (select 1 from tblVehicleExpenditure e where e.ExpenditureId = h.ExpenditureId and " + BillFilter + ") order by h.ExpenditureName;" +
                "select e.ExpenditureId, e.VehicleId, sum(e.BillAmount) as Amount from tblVehicleExpenditure e where " + BillFilter + " group by e.ExpenditureId, e.VehicleId",
                BillParams(0, 0, fromDate, toDate));
        }
    }
}
