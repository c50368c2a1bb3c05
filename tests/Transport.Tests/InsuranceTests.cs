/*
 * Tests the vehicle insurance pages: saving a policy, insurance receipts, premium receipts taken
 * per period, the premium periodicity worked out by CAPStoresDAL, and the renewal report.
 * SavePolicy saves through the page's own method with fixed details. Later checks read those
 * fields back through the page, the DAL or direct SQL. Several tests build dates relative to
 * today, because the current premium period and the renewal lists depend on the current date.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Transport.Tests
{
    public class InsuranceTests
    {
        readonly Site site = new Site();

        /// <summary>
        /// In a custom .NET format "/" is the culture's date separator, so this gives dd/MM/yyyy
        /// with slashes only under a culture that uses them.
        /// </summary>
        static string D(DateTime d) { return d.ToString("dd/MM/yyyy"); }

        // Saves a policy through VehicleInsurance.aspx's own method, as its script does.
        string SavePolicy(int vehId, string policyNo, string term, DateTime from, DateTime to, int premium = 1500)
        {
            // The tests check some of the fixed details: the term code, dates in dd/MM/yyyy, the
            // total premium sent as the text "4500.50", and the certificate number CERT- plus the
            // policy number. Q, H and M show as Quarterly, Half-Yearly and Monthly.
            return site.Text("Transport_VehicleInsurance", "saveVehInsurence", vehId, policyNo, "Fleet Cover", "United Insurance",
                premium, 90000, term, "No racing", "Towing", D(from), D(to), "UI01", "Ravi", "4500.50", "800000", "CERT-" + policyNo);
        }

        [Fact]
        public void Vehicle_policy_is_saved_shown_and_updated_in_place()
        {
            string no = Site.Unique("INS 01 ");
            int vehId = Site.AddVehicle(no);
            Assert.Contains("<option value=\"" + vehId + "\">" + no + "</option>", site.Get("VehicleInsurance.aspx"));
            // A new vehicle has no policy, so the details come back as an empty collection.
            Assert.Empty(site.Call("Transport_VehicleInsurance", "getInsurenceDets", vehId));

            Assert.Equal("S", SavePolicy(vehId, "P1-" + vehId, "Q", new DateTime(2026, 4, 1), new DateTime(2027, 3, 31)));
            Assert.Equal("S", SavePolicy(vehId, "P2-" + vehId, "H", new DateTime(2026, 4, 1), new DateTime(2028, 3, 31), 2000));

            // Single() throws if two rows come back. So after the second save the vehicle must
            // still have one policy, carrying the second save's values.
            var p = site.Call("Transport_VehicleInsurance", "getInsurenceDets", vehId).Single();
            Assert.Equal("P2-" + vehId, (string)p["policyno"]);
            Assert.Equal(2000, (int)p["premiumamount"]);
            Assert.Equal("H", (string)p["maturityterm"]);
            Assert.Equal("01/04/2026", (string)p["fromdate"]);
            Assert.Equal("31/03/2028", (string)p["todate"]);
            // The total premium sent as text is expected back as the decimal 4500.50.
            Assert.Equal(4500.50m, (decimal)p["totalpremium"]);
            Assert.Equal("CERT-P2-" + vehId, (string)p["certificateno"]);
        }

        [Fact]
        public void Insurance_receipts_page_lists_vehicles_by_id_and_saves_receipts_for_the_chosen_one()
        {
            string no = Site.Unique("INS 02 ");
            int vehId = Site.AddVehicle(no);
            // the mended Page_Load: value is the vehicle id, text the registration number
            Assert.Contains("<option value=\"" + vehId + "\">" + no + "</option>", site.Get("InsuranceReceipt.aspx"));
            // A vehicle with no receipts yet gets the No Receipts Found text.
            Assert.Contains("No Receipts Found", site.Text("Transport_InsuranceReceipt", "getReceipts", vehId));

            // A Site made with 0 is expected to get SE; the default Site then saves the same
            // receipt.
            Assert.Equal("SE", new Site(0).Text("Transport_InsuranceReceipt", "saveReceipt", vehId, "R-" + vehId, "05/01/2027", 750));
            Assert.Equal("S", site.Text("Transport_InsuranceReceipt", "saveReceipt", vehId, "R-" + vehId, "05/01/2027", 750));

            Assert.Contains("<td>R-" + vehId + "</td><td>05/01/2027</td><td>750</td>", site.Text("Transport_InsuranceReceipt", "getReceipts", vehId));
        }

        [Fact]
        public void Premium_page_shows_the_current_period_and_takes_one_receipt_for_it()
        {
            string no = Site.Unique("INS 03 ");
            int vehId = Site.AddVehicle(no);
            Assert.Contains("<option value=\"" + vehId + "\">" + no + "</option>", site.Get("premiumamount.aspx"));
            // With no policy saved, GetDetails answers with its no-insurance message.
            Assert.Contains("No insurance details to this vehicle", site.Text("Transport_premiumamount", "GetDetails", vehId));

            // The quarterly policy started four months ago, so its quarters begin at months 0, 3,
            // 6 and 9. Today falls in the one running from three months to just under six months
            // after the start.
            DateTime from = DateTime.Today.AddMonths(-4);
            SavePolicy(vehId, "PQ-" + vehId, "Q", from, from.AddYears(1).AddDays(-1));
            string html = site.Text("Transport_premiumamount", "GetDetails", vehId);
            // The period is read from the lblPeriod span, including its leading space, and is
            // trimmed before being passed back to SaveReceipt.
            string period = Regex.Match(html, "<span id='lblPeriod'>([^<]*)</span>").Groups[1].Value;
            Assert.Equal(" " + D(from.AddMonths(3)) + " - " + D(from.AddMonths(6).AddDays(-1)) + " (Quarterly)", period);
            Assert.Contains("value='1500'", html);

            Assert.Equal("S", site.Text("Transport_premiumamount", "SaveReceipt", vehId, "PR-" + vehId, D(DateTime.Today), 1500, period.Trim(), "PQ-" + vehId));
            // A second receipt for the same period is refused with SA, so each period takes one
            // receipt.
            Assert.Equal("SA", site.Text("Transport_premiumamount", "SaveReceipt", vehId, "PR2-" + vehId, D(DateTime.Today), 1500, period.Trim(), "PQ-" + vehId));

            // Single() also proves the refused receipt left no row.
            DataRow r = Site.Sql("select * from tblVehicleInsuranceReceipts where VehicleId = @id", "@id", vehId).Rows.Cast<DataRow>().Single();
            // The stored fromdate is the start of the current quarter.
            Assert.Equal(from.AddMonths(3), r["fromdate"]);
            // The default Site is expected to record user 1 on the receipt.
            Assert.Equal(1, r["userid"]);
            Assert.Contains("<td align='left'>PR-" + vehId + "</td><td align='left'>" + D(DateTime.Today) + "</td><td align='right'>1500.00</td>",
                site.Text("Transport_premiumamount", "GetDetails", vehId));

            // A policy without a start date has no period to show; its receipt is saved without one.
            int bare = Site.AddVehicle(Site.Unique("INS 06 "));
            // The policy is inserted with only a vehicle, number and premium, so it has no dates.
            Site.Scalar("insert into tblVehicleInsurance (VehicleId, PolicyNo, PremiumAmount) values (@id, @no, 900)", "@id", bare, "@no", "PN-" + bare);
            // With no start date the period span holds only a single space.
            Assert.Contains("<span id='lblPeriod'> </span>", site.Text("Transport_premiumamount", "GetDetails", bare));
            Assert.Equal("S", site.Text("Transport_premiumamount", "SaveReceipt", bare, "PRN-" + bare, D(DateTime.Today), 900, "", "PN-" + bare));
        }

        [Fact]
        public void Premium_period_before_and_after_the_policy_is_its_first_and_last()
        {
            var dal = new NsCAPDAL.CAPStoresDAL();
            int ahead = Site.AddVehicle(Site.Unique("INS 04 ")), ended = Site.AddVehicle(Site.Unique("INS 05 "));
            SavePolicy(ahead, "PF-" + ahead, "M", new DateTime(2040, 1, 31), new DateTime(2040, 12, 31));
            SavePolicy(ended, "PE-" + ended, "H", new DateTime(2020, 1, 1), new DateTime(2020, 10, 15));

            DataRow first = dal.GetVehiclePremiumPeriodicity("PF-" + ahead).Rows[0];
            // The monthly period of a policy that has not begun yet is its first one. One month
            // after the 31st of January in a leap year is the 29th of February; one day earlier
            // gives the expected end.
            Assert.Equal("31/01/2040 - 28/02/2040 (Monthly)", first["FDate"] + " - " + first["TDate"] + " (" + first["Period"] + ")");
            DataRow last = dal.GetVehiclePremiumPeriodicity("PE-" + ended).Rows[0];
            // Half-year periods start on the first of January and the first of July. After the
            // policy has ended, the last period is shown, cut at the policy's end date.
            Assert.Equal("01/07/2020 - 15/10/2020 (Half-Yearly)", last["FDate"] + " - " + last["TDate"] + " (" + last["Period"] + ")");
        }

        /// <summary>
        /// Reads the digits in the value attribute of a tag whose id ends with the given name,
        /// whatever prefix the id has. The regex needs id to come before value, and an empty or
        /// missing value gives 0.
        /// </summary>
        static int Hidden(string html, string name)
        {
            string v = Regex.Match(html, "id=\"[^\"]*" + name + "\"[^>]*value=\"(\\d*)\"").Groups[1].Value;
            return v == "" ? 0 : int.Parse(v);
        }

        [Fact]
        public void Renewal_report_lists_unpaid_premiums_and_ending_policies_with_their_own_counts()
        {
            string endingNo = Site.Unique("INS 06 ");
            int ending = Site.AddVehicle(endingNo);
            // The policy runs one year and ends ten days from today. Its only period is current
            // and unpaid, so it is both a due premium and an ending policy.
            SavePolicy(ending, "PR-" + ending, "Y", DateTime.Today.AddDays(11).AddYears(-1), DateTime.Today.AddDays(10));
            var dal = new NsCAPDAL.CAPStoresDAL();
            DataSet ds = dal.GetVehicleInsuranceRenewalDetails();
            // Table 0 holds due premiums and table 1 renewals. Monthly policies that started five
            // days ago and run two years add a due premium with no renewal, until the two counts
            // differ. A swap of the two hidden counts would then fail.
            while (ds.Tables[0].Rows.Count == ds.Tables[1].Rows.Count)
            {   // a premium due on a policy far from its end, so the two counts differ
                int v = Site.AddVehicle(Site.Unique("INS 07 "));
                SavePolicy(v, "PP-" + v, "M", DateTime.Today.AddDays(-5), DateTime.Today.AddYears(2));
                ds = dal.GetVehicleInsuranceRenewalDetails();
            }

            string html = site.Get("InsuranceRenewalReport.aspx");
            Assert.Equal(ds.Tables[0].Rows.Count, Hidden(html, "hdnPreCnt"));
            Assert.Equal(ds.Tables[1].Rows.Count, Hidden(html, "hdnRenCnt"));
            // The 10 is the days left until the policy ends; the premiums table centres that cell.
            string row = "<td>PR-" + ending + "</td><td>Fleet Cover</td><td>United Insurance</td><td>1500</td><td align='center'>10</td><td>" + endingNo + "</td>";
            // The renewals part is everything from its heading on, and the premiums part is what
            // comes before it. Substring throws if the heading is absent.
            string renewals = html.Substring(html.IndexOf("<STRONG>Renewals</STRONG>"));
            Assert.Contains(row, html.Substring(0, html.IndexOf("<STRONG>Renewals</STRONG>")));
            Assert.Contains(row.Replace(" align='center'", ""), renewals);

            // paying the period's premium takes the policy off the premiums, not off the renewals
            DataRow pr = dal.GetVehiclePremiumPeriodicity("PR-" + ending).Rows[0];
            // Builds the period text in the same form the premium page shows, so the receipt
            // matches the current period.
            string period = pr["FDate"] + " - " + pr["TDate"] + " (" + pr["Period"] + ")";
            Assert.Equal("S", site.Text("Transport_premiumamount", "SaveReceipt", ending, "RR-" + ending, D(DateTime.Today), 1500, period, "PR-" + ending));
            ds = dal.GetVehicleInsuranceRenewalDetails();
            // Paying the period removes the policy from the due premiums but leaves it among the
            // renewals.
            Assert.DoesNotContain(ds.Tables[0].Rows.Cast<DataRow>(), r => (string)r["VehicleNo"] == endingNo);
            Assert.Contains(ds.Tables[1].Rows.Cast<DataRow>(), r => (string)r["VehicleNo"] == endingNo);
        }
    }
}
