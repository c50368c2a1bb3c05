/*
 * Keeps vehicle upkeep records: log-book trips, fitness certificates, renewal heads and renewal
 * payments. Incoming dates go through UpkeepDate, and dates read back come out as DD/MM/YYYY text.
 * Renewals form a history. A vehicle's current next-renewal date under a head comes from its
 * latest row, ordered by RenewOn and then SerialNo, and both renewal readers use that same order.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        static object UpkeepDate(string date)
        {
            // The page text is first converted by General.DateConversion, and only the converted
            // text is tested for empty.
            return DateOrNull(General.DateConversion(date));
        }

        public string DeleteLogBook(int serialNo)
        {
            return Db.Run("delete from tblLogBook where SerialNo = @s", "@s", serialNo);
        }

        /// <summary>Removes the renewal; the vehicle's due date under the head is then the previous
        /// renewal's next date again (GetVehicleRenewalDetails reads it from the latest row).</summary>
        public string DeleteVehicleRenewal(int vehicleId, int headId, int serialNo, string renewDate, string dueDate, double paidAmount)
        {
            // A row is removed only when serial, vehicle and head all match.
            return Db.Run("delete from tblVehicleRenewals where SerialNo = @s and VehicleId = @v and HeadId = @h",
                "@s", serialNo, "@v", vehicleId, "@h", headId);
        }

        public string DeleteVehicleRenewalHead(int headId)
        {
            return Db.Run("delete from tblVehicleRenewalHeads where HeadId = @h", "@h", headId);
        }

        /// <summary>The vehicle's trips on the day; the date comes as the page shows it (dd/MM/yyyy).</summary>
        public DataTable GetMeterReadingByDate(int vehicleId, string travelDate)
        {
            // Trips come back in odometer order, with SerialNo breaking ties between equal start
            // readings.
            return Db.Table("select StartPlace, DestinationPlace, StartReading, EndReading, SerialNo from tblLogBook " +
                "where VehicleId = @v and TravelDate = cast(@d as date) order by StartReading, SerialNo", "@v", vehicleId, "@d", UpkeepDate(travelDate));
        }

        public DataTable GetVehicleFitnessList(int vehId)
        {
            // The certificate that starts latest comes first.
            return Db.Table("select SerialNo, FCNo, to_char(ValidFrom, 'DD/MM/YYYY') as ValidFrom, to_char(ValidTo, 'DD/MM/YYYY') as ValidTo, Amount " +
                "from tblVehicleFitness where VehicleId = @v order by tblVehicleFitness.ValidFrom desc, SerialNo desc", "@v", vehId);
        }

        /// <summary>The renewals, latest first; every row carries the latest one's next renewal date.</summary>
        public DataTable GetVehicleRenewalDetails(int vehicleId, int headId)
        {
            // first_value uses the query's own order and the default frame, so each row receives
            // the NextRenDate of the latest renewal. For example, of two renewals, both rows show
            // the newer one's next date.
            return Db.Table("select to_char(first_value(NextRenDate) over (order by RenewOn desc, SerialNo desc), 'DD/MM/YYYY') as nextrendate, SerialNo, " +
                "to_char(RenewOn, 'DD/MM/YYYY') as renewon, coalesce(to_char(PrevDueDate, 'DD/MM/YYYY'), '') as prevduedate, PaidAmount " +
                "from tblVehicleRenewals where VehicleId = @v and HeadId = @h order by tblVehicleRenewals.RenewOn desc, SerialNo desc", "@v", vehicleId, "@h", headId);
        }

        public DataTable GetVehicleRenewalHeads()
        {
            return Db.Table("select HeadId, HeadName from tblVehicleRenewalHeads order by HeadName, HeadId");
        }

        /// <summary>Vehicles, heads, and per vehicle and head the latest renewal's next renewal date and amount.</summary>
        public DataSet GetVehicleRenewalRecord()
        {
            // distinct on keeps the first row for each vehicle and head under the order by, which
            // is the latest renewal. Pairs with no renewal are left out.
            return Db.Tables("select RegistrationNumber as vehicleno, VehicleId from tblVehicles order by RegistrationNumber;" +
                "select HeadName, HeadId from tblVehicleRenewalHeads order by HeadName, HeadId;" +
                "select distinct on (VehicleId, HeadId) VehicleId, HeadId, to_char(NextRenDate, 'DD/MM/YYYY') as renewaldate, PaidAmount " +
                "from tblVehicleRenewals order by VehicleId, HeadId, RenewOn desc, SerialNo desc");
        }

        public string InsertUpdateLogBook(int serialNo, int vehId, string travelDate, int startReading, int endReading, string startPlace, string destPlace)
        {
            object[] values = { "@s", serialNo, "@v", vehId, "@d", UpkeepDate(travelDate), "@sr", startReading, "@er", endReading, "@sp", startPlace, "@dp", destPlace };
            // A serialNo of 0 adds a trip; any other value rewrites that row.
            if (serialNo == 0)
                return Db.Run("insert into tblLogBook (VehicleId, TravelDate, StartReading, EndReading, StartPlace, DestinationPlace) " +
                    "values (@v, cast(@d as date), @sr, @er, @sp, @dp)", values);
            return Db.Run("update tblLogBook set VehicleId = @v, TravelDate = cast(@d as date), StartReading = @sr, EndReading = @er, " +
                "StartPlace = @sp, DestinationPlace = @dp where SerialNo = @s", values);
        }

        public string InsertUpdateVehicleFitness(int serialNo, int vehId, string fcNo, string fromDate, string toDate, int amount)
        {
            object[] values = { "@s", serialNo, "@v", vehId, "@no", fcNo, "@f", UpkeepDate(fromDate), "@t", UpkeepDate(toDate), "@a", amount };
            if (serialNo == 0)
                return Db.Run("insert into tblVehicleFitness (VehicleId, FCNo, ValidFrom, ValidTo, Amount) " +
                    "values (@v, @no, cast(@f as date), cast(@t as date), @a)", values);
            return Db.Run("update tblVehicleFitness set VehicleId = @v, FCNo = @no, ValidFrom = cast(@f as date), ValidTo = cast(@t as date), " +
                "Amount = @a where SerialNo = @s", values);
        }

        public string InsertUpdateVehicleRenewalHead(int headId, string headName)
        {
            // A headId of 0 adds a head; any other value renames that head.
            if (headId == 0)
                return Db.Run("insert into tblVehicleRenewalHeads (HeadName) values (@n)", "@n", headName);
            return Db.Run("update tblVehicleRenewalHeads set HeadName = @n where HeadId = @h", "@n", headName, "@h", headId);
        }

        public string SaveVehicleRenewalPayment(int vehicleId, int headId, string paymentDate, double amount, string nextRenewalDate, int userId, string dueDate)
        {
            // Each payment is a new row. It becomes the latest one, so the readers above then
            // report its next renewal date, and PrevDueDate keeps the due date it settled.
            return Db.Run("insert into tblVehicleRenewals (VehicleId, HeadId, RenewOn, PaidAmount, NextRenDate, PrevDueDate, UserId) " +
                "values (@v, @h, cast(@p as date), @a, cast(@n as date), cast(@d as date), @u)",
                "@v", vehicleId, "@h", headId, "@p", UpkeepDate(paymentDate), "@a", amount, "@n", UpkeepDate(nextRenewalDate), "@d", UpkeepDate(dueDate), "@u", userId);
        }
    }
}
