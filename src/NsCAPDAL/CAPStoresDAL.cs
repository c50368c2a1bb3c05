/*
 * Holds the DateOrNull helper that all the partial files use to turn date text into a parameter,
 * along with vehicle master reads and writes. Unlike the other files' saves, which return Db.Run's
 * string, InsertUpdateVehicle and DeleteVehicle call Db.Execute and return "" whether or not a row
 * changed.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    /// <summary>
    /// The transport module's data layer. Dates come in as "25-Dec-2026" text
    /// (General.DateConversion) and go out as dd/MM/yyyy text.
    /// </summary>
    public partial class CAPStoresDAL
    {
        /// <summary>A date text as a parameter value: an empty one is NULL (cast('' as date) fails).</summary>
        static object DateOrNull(string date)
        {
            // A null or empty string gives null and any other text is passed unchanged; the SQL's
            // cast checks the format, so text that is only spaces reaches the cast as it is.
            return string.IsNullOrEmpty(date) ? null : date;
        }

        public DataTable GetVehiclesList()
        {
            return Db.Table("select VehicleId, RegistrationNumber, VehicleType, Model, Capacity from tblVehicles order by RegistrationNumber");
        }

        public DataSet GetVehicleDetails(int vehId)
        {
            // A DataSet holding one table; an unknown vehId gives an empty table.
            return Db.Tables("select VehicleId, RegistrationNumber, VehicleType, VehicleCost, Model, EngineNumber, ChassisNumber, Make, Capacity, " +
                "to_char(PurchaseDate, 'DD/MM/YYYY') as PurchaseDate, PurchasedFrom, BillNumber, DCNumber, DocFileName from tblVehicles where VehicleId = @id", "@id", vehId);
        }

        public string InsertUpdateVehicle(int vehId, string vehNo, string vehType, int vehCost, string model, string engineNo, string chassisNo, string make, int capacity, string purchaseDate, string purchasedFrom, string billNo, string dcNo, string docFileName)
        {
            object[] values = { "@id", vehId, "@no", vehNo, "@type", vehType, "@cost", vehCost, "@model", model, "@engine", engineNo, "@chassis", chassisNo,
                "@make", make, "@cap", capacity, "@pdate", DateOrNull(purchaseDate), "@from", purchasedFrom, "@bill", billNo, "@dc", dcNo, "@doc", docFileName };
            // A vehId of 0 inserts and anything else updates. The purchase date skips UpkeepDate,
            // so its text must already be something the database can cast to a date.
            if (vehId == 0)
                Db.Execute("insert into tblVehicles (RegistrationNumber, VehicleType, VehicleCost, Model, EngineNumber, ChassisNumber, Make, Capacity, PurchaseDate, PurchasedFrom, BillNumber, DCNumber, DocFileName) " +
                    "values (@no, @type, @cost, @model, @engine, @chassis, @make, @cap, cast(@pdate as date), @from, @bill, @dc, @doc)", values);
            else
                Db.Execute("update tblVehicles set RegistrationNumber = @no, VehicleType = @type, VehicleCost = @cost, Model = @model, EngineNumber = @engine, ChassisNumber = @chassis, " +
                    "Make = @make, Capacity = @cap, PurchaseDate = cast(@pdate as date), PurchasedFrom = @from, BillNumber = @bill, DCNumber = @dc, DocFileName = @doc where VehicleId = @id", values);
            return "";
        }

        public string DeleteVehicle(int vehId)
        {
            // "" is returned even when no vehicle had that id.
            Db.Execute("delete from tblVehicles where VehicleId = @id", "@id", vehId);
            return "";
        }
    }
}
