/*
 * Keeps one insurance policy per vehicle and its premium receipts, and works out which premium
 * period holds today. CurrentPeriods steps from each policy's FromDate by the term's month count,
 * up to 1201 periods, and keeps the one period that contains today clamped into the policy's span,
 * so before the policy it yields the first period and after it the last. The renewal list and the
 * periodicity lookup both read that result, and the second receipt overload writes the FromDate
 * that the renewal list matches against.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    public partial class CAPStoresDAL
    {
        // Months in one premium period for the policy's term letter (M, Q, H, else yearly), and its name.
        const string TermMonths = "case i.MaturityTerm when 'M' then 1 when 'Q' then 3 when 'H' then 6 else 12 end";
        const string TermName = "case i.MaturityTerm when 'M' then 'Monthly' when 'Q' then 'Quarterly' when 'H' then 'Half-Yearly' else 'Yearly' end";

        // The premium period of each policy that holds today (before the policy: its first; after it: its last).
        const string CurrentPeriods = "select i.VehicleId, i.PolicyNo, p.FDate, least(p.FDate + " + TermMonths + " * interval '1 month' - interval '1 day', i.ToDate)::date as TDate, " + TermName + " as Period " +
            "from tblVehicleInsurance i cross join lateral (select (i.FromDate + k * " + TermMonths + " * interval '1 month')::date as FDate from generate_series(0, 1200) k) p " +
            "where p.FDate <= greatest(least(current_date, coalesce(i.ToDate, current_date)), i.FromDate) " +
            "and p.FDate + " + TermMonths + " * interval '1 month' > greatest(least(current_date, coalesce(i.ToDate, current_date)), i.FromDate)";

        /// <summary>
        /// Oldest receipt first; ReceiptId orders receipts of the same date.
        /// </summary>
        public DataTable GetInsuranceReceipts(int vehicleId)
        {
            return Db.Table("select ReceiptNo, to_char(ReceiptDate, 'DD/MM/YYYY') as ReceiptDate, Amount from tblVehicleInsuranceReceipts " +
                "where VehicleId = @id order by tblVehicleInsuranceReceipts.ReceiptDate, ReceiptId", "@id", vehicleId);
        }

        /// <summary>
        /// Null amounts come back as 0 and the dates as dd/MM/yyyy text; an unknown vehicle gives
        /// an empty table.
        /// </summary>
        public DataTable GetVehicleInsuranceDetails(int vehId)
        {
            return Db.Table("select PolicyNo, PolicyName, CompanyName, coalesce(PremiumAmount, 0) as PremiumAmount, coalesce(MaturityAmount, 0) as MaturityAmount, MaturityTerm, " +
                "Conditions, Benefits, to_char(FromDate, 'DD/MM/YYYY') as FromDate, to_char(ToDate, 'DD/MM/YYYY') as ToDate, InsurerCode, InsurerName, " +
                "coalesce(TotalPremium, 0) as TotalPremium, coalesce(TotalVehicleValue, 0) as TotalVehicleValue, CertificateNo from tblVehicleInsurance where VehicleId = @id", "@id", vehId);
        }

        /// <summary>
        /// Returns two sets. Premiums due: the current period of each policy with today between
        /// FromDate and ToDate and no receipt whose FromDate equals the period start; DaysLeft is
        /// the period's end less today. A quarterly policy checked in its fifth month has its
        /// period begun in month four due until a receipt for that start is stored. Renewals:
        /// ToDate within 30 days or already past, so DaysLeft is negative for ended policies. A
        /// policy with no ToDate is in neither set.
        /// </summary>
        public DataSet GetVehicleInsuranceRenewalDetails()
        {
            const string cols = "select i.PolicyNo, i.PolicyName, i.CompanyName, coalesce(i.PremiumAmount, 0) as PremiumAmount, ";
            return Db.Tables(
                // premiums: policies in force whose current period has no receipt yet, with the days to its end
                cols + "c.TDate - current_date as DaysLeft, v.RegistrationNumber as VehicleNo from (" + CurrentPeriods + ") c " +
                "join tblVehicleInsurance i on i.VehicleId = c.VehicleId join tblVehicles v on v.VehicleId = i.VehicleId " +
                "where current_date between i.FromDate and i.ToDate and not exists (select 1 from tblVehicleInsuranceReceipts r " +
                "where r.VehicleId = i.VehicleId and r.PolicyNo = i.PolicyNo and r.FromDate = c.FDate) order by DaysLeft, VehicleNo;" +
                // renewals: policies ending within 30 days (or already ended), with the days left
                cols + "i.ToDate - current_date as DaysLeft, v.RegistrationNumber as VehicleNo from tblVehicleInsurance i " +
                "join tblVehicles v on v.VehicleId = i.VehicleId where i.ToDate <= current_date + 30 order by DaysLeft, VehicleNo");
        }

        /// <summary>
        /// Gives the current period's bounds and term name for a policy number, or an empty table
        /// when none holds; limit 1 by VehicleId keeps the lowest vehicle's row if the number is on
        /// several vehicles.
        /// </summary>
        public DataTable GetVehiclePremiumPeriodicity(string policyNo)
        {
            return Db.Table("select to_char(FDate, 'DD/MM/YYYY') as FDate, to_char(TDate, 'DD/MM/YYYY') as TDate, Period from (" + CurrentPeriods + ") c " +
                "where PolicyNo = @no order by VehicleId limit 1", "@no", policyNo);
        }

        /// <summary>
        /// Inserts, or, when the vehicle already has a policy row, overwrites every field of it, so
        /// each vehicle holds one policy and the earlier one is not kept.
        /// </summary>
        public string InsertUpdateVehicleInsuranceDetails(int vehId, string policyNo, string policyName, string companyName, int premium, int matureAmt, char matureTerm, string conditions, string benefits, string fromDate, string toDate, string insrCode, string insrName, decimal totalPremium, decimal totalVehValue, string certNo)
        {
            Db.Execute("insert into tblVehicleInsurance (VehicleId, PolicyNo, PolicyName, CompanyName, PremiumAmount, MaturityAmount, MaturityTerm, Conditions, Benefits, " +
                "FromDate, ToDate, InsurerCode, InsurerName, TotalPremium, TotalVehicleValue, CertificateNo) values (@id, @no, @name, @comp, @prem, @mat, @term, @cond, @ben, " +
                "cast(@from as date), cast(@to as date), @icode, @iname, @tprem, @tval, @cert) on conflict (VehicleId) do update set PolicyNo = excluded.PolicyNo, " +
                "PolicyName = excluded.PolicyName, CompanyName = excluded.CompanyName, PremiumAmount = excluded.PremiumAmount, MaturityAmount = excluded.MaturityAmount, " +
                "MaturityTerm = excluded.MaturityTerm, Conditions = excluded.Conditions, Benefits = excluded.Benefits, FromDate = excluded.FromDate, ToDate = excluded.ToDate, " +
                "InsurerCode = excluded.InsurerCode, InsurerName = excluded.InsurerName, TotalPremium = excluded.TotalPremium, TotalVehicleValue = excluded.TotalVehicleValue, " +
                "CertificateNo = excluded.CertificateNo",
                "@id", vehId, "@no", policyNo, "@name", policyName, "@comp", companyName, "@prem", premium, "@mat", matureAmt, "@term", matureTerm.ToString(),
                "@cond", conditions, "@ben", benefits, "@from", DateOrNull(fromDate), "@to", DateOrNull(toDate),
                "@icode", insrCode, "@iname", insrName, "@tprem", totalPremium, "@tval", totalVehValue, "@cert", certNo);
            return "S";
        }

        /// <summary>
        /// Records a receipt with no period or policy number, so it never counts against the
        /// premiums-due list; repeats are stored as given.
        /// </summary>
        public string InsertVehicleInsuranceReceipt(int vehId, string receiptNo, string receiptDate, int amount)
        {
            Db.Execute("insert into tblVehicleInsuranceReceipts (VehicleId, ReceiptNo, ReceiptDate, Amount) values (@id, @no, cast(@date as date), @amt)",
                "@id", vehId, "@no", receiptNo, "@date", DateOrNull(receiptDate), "@amt", amount);
            return "S";
        }

        /// <summary>
        /// Stores the receipt only when none exists for this vehicle, policy and period start, and
        /// returns SA when one does; this FromDate is what marks the period paid in the
        /// premiums-due list.
        /// </summary>
        public string InsertVehicleInsuranceReceipt(int vehId, string receiptNo, string receiptDate, int amount, string fromDate, string toDate, string policyNo, int userId)
        {
            int added = Db.Execute("insert into tblVehicleInsuranceReceipts (VehicleId, ReceiptNo, ReceiptDate, Amount, FromDate, ToDate, PolicyNo, UserId) " +
                "select @id, @no, cast(@date as date), @amt, cast(@from as date), cast(@to as date), @policy, @user where not exists (select 1 from tblVehicleInsuranceReceipts " +
                "where VehicleId = @id and PolicyNo = @policy and FromDate = cast(@from as date))",
                "@id", vehId, "@no", receiptNo, "@date", DateOrNull(receiptDate), "@amt", amount,
                "@from", DateOrNull(fromDate), "@to", DateOrNull(toDate), "@policy", policyNo, "@user", userId);
            return added == 0 ? "SA" : "S";
        }
    }
}
