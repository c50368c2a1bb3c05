/*
 * Exercises the transport expenditure pages: expenditure heads, vehicle bills, the per-vehicle
 * expenditure report with its framed print page, and the totals report. The Head and Bill helpers
 * write rows straight into the database so that report tests control their input. The page methods
 * under test are called through Site, and their replies are compared as whole strings or HTML
 * fragments. Names come from Site.Unique, so tests can share one database. Report bills are dated
 * in far-off or random years, which keeps other tests' rows out of the periods being summed.
 */
using System;
using Xunit;

namespace Transport.Tests
{
    public class ExpenditureTests
    {
        const string Heads = "Trnsport_ExpenditureHeads", Bills = "Trnsport_VehicleExpenditure", Report = "Transport_ExpenditureReport", Totals = "Transport_rpttotalvehexpend";
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own Site.
        /// </summary>
        readonly Site site = new Site();

        /// <summary>
        /// Inserts a head under module 8, the same module number the page calls pass, and uses
        /// PostgreSQL's returning clause to hand back the new ExpenditureId.
        /// </summary>
        static int Head(string name)
        {
            return Convert.ToInt32(Site.Scalar("insert into tblExpenditureHeads (ExpenditureName, ModuleId) values (@n, 8) returning ExpenditureId", "@n", name));
        }

        /// <summary>
        /// Writes a bill directly with a yyyy-MM-dd date cast to date, while the pages take
        /// dd/MM/yyyy text. Quantity defaults to 0, and units, billed-by and remarks are fixed.
        /// </summary>
        static void Bill(int vehId, int expId, string billNo, string date, double amount, double qty = 0)
        {
            Site.Scalar("insert into tblVehicleExpenditure (VehicleId, ExpenditureId, BillNumber, BillDate, BillAmount, Qty, Units, BilledBy, Remarks) " +
                "values (@v, @e, @no, cast(@d as date), @a, @q, 'Litres', 'Pump', 'ok')", "@v", vehId, "@e", expId, "@no", billNo, "@d", date, "@a", amount, "@q", qty);
        }

        [Fact]
        public void Heads_are_added_listed_and_renamed_and_a_repeated_name_is_refused()
        {
            Assert.Contains("ExpHeadOnLoad()", site.Get("ExpenditureHeads.aspx"));
            string name = Site.Unique("Diesel "), other = Site.Unique("Tyres ");
            Assert.Equal("S", site.Text(Heads, "insUpdExpenditure", "i", "", name, 8));
            Assert.Equal("S", site.Text(Heads, "insUpdExpenditure", "i", "", other, 8));
            // The lower-cased copy of an existing name is expected to be refused with SA, so the
            // duplicate check must ignore case.
            Assert.Equal("SA", site.Text(Heads, "insUpdExpenditure", "i", "", name.ToLower(), 8));
            int id = Convert.ToInt32(Site.Scalar("select ExpenditureId from tblExpenditureHeads where ExpenditureName = @n", "@n", name));
            // The listing puts the id in a hidden cell just before the name; the match needs this
            // exact markup.
            Assert.Contains("<tr><td style='display:none'>" + id + "</td><td align='left'>" + name + "</td>", site.Text(Heads, "AllExpenditures", true, true, 8));

            // Renaming a head to another head's name is refused with SA. A fresh name is accepted
            // and stored exactly as sent.
            Assert.Equal("SA", site.Text(Heads, "insUpdExpenditure", "u", id, other, 8));
            Assert.Equal("S", site.Text(Heads, "insUpdExpenditure", "u", id, name + " X", 8));
            Assert.Equal(name + " X", Site.Scalar("select ExpenditureName from tblExpenditureHeads where ExpenditureId = @id", "@id", id));
        }

        [Fact]
        public void Deleted_head_is_gone()
        {
            int id = Head(Site.Unique("Oil "));
            // A Site made with 0 is expected to get SE on delete. The default Site then deletes,
            // after which no row with that id is left.
            Assert.Equal("SE", new Site(0).Text(Heads, "DelExpenditure", id));
            Assert.Equal("S", site.Text(Heads, "DelExpenditure", id));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblExpenditureHeads where ExpenditureId = @id", "@id", id));
        }

        [Fact]
        public void Expenditure_page_binds_its_lists_and_turns_off_driver_details_when_the_parameters_say_so()
        {
            string no = Site.Unique("TS 01 "), head = Site.Unique("Wash ");
            Site.AddVehicle(no);
            Head(head);
            string html = site.Get("VehicleExpenditure.aspx");
            Assert.Contains(">" + no + "</option>", html);
            Assert.Contains(">" + head + "</option>", html);
            // The page is expected to write this script flag, which the test name ties to the
            // parameter settings.
            Assert.Contains("<script>_DrvDetailsFromMasters=false;</script>", html);
            Assert.Contains("<option value='Litres'>Litres</option>", site.Text(Bills, "FillUnits"));
        }

        [Fact]
        public void Bill_is_saved_listed_by_date_edited_and_deleted()
        {
            int veh = Site.AddVehicle(Site.Unique("TS 02 "));
            string head = Site.Unique("Diesel ");
            int exp = Head(head);
            // The first argument is the bill's serial number. A 0 adds a new bill, and passing an
            // existing SerialNo later edits that bill. Dates go in as dd/MM/yyyy.
            Assert.Equal("S", site.Text(Bills, "saveVehExpenditure", 0, veh, exp, "B-1", "05/01/2026", 4000.5, "IOCL", 25, 40.5, "Litres", "Cash", "full tank", head));
            string list = site.Text(Bills, "getExpenditureDetails", veh, "05/01/2026");
            // The amount 4000.5 is expected as 4000.50: two decimals and no thousands separator.
            Assert.Contains("<td>" + head + "</td><td align='left'>B-1</td><td align='center'>05/01/2026</td><td align='right'>4000.50</td>", list);
            // Remarks go in the title attribute and billed-by is the cell text. The 40.5 quantity
            // is shown with its unit.
            Assert.Contains("title='full tank'>IOCL</td><td align='right'>25.00</td><td align='center'>40.5 Litres</td>", list);
            // Asking for a date with no bill gives the no-results text, which shows the list is
            // filtered by date.
            Assert.Contains("Sorry! No results found.", site.Text(Bills, "getExpenditureDetails", veh, "06/01/2026"));

            // Each test vehicle is new and has one bill, so this scalar reads that bill's serial.
            int sl = Convert.ToInt32(Site.Scalar("select SerialNo from tblVehicleExpenditure where VehicleId = @v", "@v", veh));
            Assert.Equal("S", site.Text(Bills, "saveVehExpenditure", sl, veh, exp, "B-1", "06/01/2026", 4100, "IOCL", 0, 41, "Litres", "Credit", "", head));
            // An empty date is expected to drop the date filter, so the moved bill still shows.
            Assert.Contains("<td align='center'>06/01/2026</td><td align='right'>4100.00</td>", site.Text(Bills, "getExpenditureDetails", veh, ""));
            // The count stays 1 after saving with sl, which proves the save edited the row instead
            // of adding one.
            Assert.Equal(1L, Site.Scalar("select count(*) from tblVehicleExpenditure where VehicleId = @v", "@v", veh));

            Assert.Equal("S", site.Text(Bills, "DeleteVehExpenditure", sl));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblVehicleExpenditure where VehicleId = @v", "@v", veh));

            // Bill number, billed by and remarks are shown as the text that was typed.
            Assert.Equal("S", site.Text(Bills, "saveVehExpenditure", 0, veh, exp, "B<2>", "07/01/2026", 10, "<u>Raju</u> & Sons", 0, 0, "Litres", "Cash", "it's <i>ok</i>", head));
            list = site.Text(Bills, "getExpenditureDetails", veh, "07/01/2026");
            // The bill number's angle brackets come back as entities.
            Assert.Contains("<td align='left'>B&lt;2&gt;</td>", list);
            // Inside the title attribute the apostrophe is expected as &#39;, and the ampersand in
            // the cell as &amp;.
            Assert.Contains("title='it&#39;s &lt;i&gt;ok&lt;/i&gt;'>&lt;u&gt;Raju&lt;/u&gt; &amp; Sons</td>", list);
        }

        [Fact]
        public void Bill_is_refused_without_a_signed_in_user()
        {
            int veh = Site.AddVehicle(Site.Unique("TS 03 "));
            // The refused save must leave no row for the vehicle, not just return SE.
            Assert.Equal("SE", new Site(0).Text(Bills, "saveVehExpenditure", 0, veh, 1, "B", "05/01/2026", 10, "", 0, 0, "", "Cash", "", ""));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblVehicleExpenditure where VehicleId = @v", "@v", veh));
        }

        [Fact]
        public void Report_shows_bills_per_vehicle_and_head_in_the_period_with_totals_and_mileage()
        {
            Assert.Contains("OnReportClick()", site.Get("ExpenditureReport.aspx"));
            string no = Site.Unique("TS 04 "), head = Site.Unique("Fuel ");
            int veh = Site.AddVehicle(no), exp = Head(head);
            // Two March bills carry quantities 10 and 5. The April bill lies outside the March
            // period asked for and must be absent.
            Bill(veh, exp, "R-1", "2032-03-01", 1000, 10);
            Bill(veh, exp, "R-2", "2032-03-20", 500, 5);
            Bill(veh, exp, "R-3", "2032-04-02", 700);
            // One log-book trip in March runs from reading 100 to 400, giving 300 km.
            Site.Scalar("insert into tblLogBook (VehicleId, TravelDate, StartReading, EndReading) values (@v, '2032-03-05', 100, 400)", "@v", veh);

            // Head 0 is passed together with the vehicle and a dd/MM/yyyy period.
            string html = site.Text(Report, "ExpenditureReport", veh, 0, "01/03/2032", "31/03/2032");
            Assert.Contains("<td class='cellBorder' align='left'>20/03/2032</td><td class='cellBorder' align='left'>R-2</td>", html);
            Assert.DoesNotContain("R-3", html);
            // The vehicle-and-head total is 1000 + 500 = 1,500.00, shown with a thousands
            // separator.
            Assert.Contains(no + " " + head + " Expenditure:</b></td><td align='right' class='cellBorder'><b>1,500.00</b>", html);
            Assert.Contains("<td align='right'>300</td>", html);
            // Mileage is the trip distance over the summed quantity: 300 / (10 + 5) = 20.00.
            Assert.Contains("<td align='right'  class='reportData1' align='right'>20.00</td>", html);
            Assert.Contains("Rupees One Thousand Five Hundred Only", html);
            Assert.Contains("PrintPanel()", html);
            // A period with no bills gives No Data Found.
            Assert.Contains("No Data Found", site.Text(Report, "ExpenditureReport", veh, exp, "01/05/2032", "31/05/2032"));
        }

        [Fact]
        public void Report_page_in_the_frame_shows_the_filters_kept_by_SubmitBtn()
        {
            string head = Site.Unique("Paint ");
            int veh = Site.AddVehicle(Site.Unique("TS 05 ")), exp = Head(head);
            Bill(veh, exp, "F-1", "2033-06-10", 250);
            Bill(veh, exp, "F-2", "2033-08-10", 999);
            site.Get("ExpenditureReport.aspx");
            // SubmitBtn answers with markup pointing at the framed report page, which is then
            // fetched on the same Site.
            Assert.Contains("src='transportreports/rptexpenditurereport.aspx'", site.Text(Report, "SubmitBtn", "01/06/2033", "30/06/2033", veh, exp));
            string html = site.Get("transportreports/rptexpenditurereport.aspx");
            Assert.Contains("F-1", html);
            // Only the June bill falls in the June period; the August one must not show.
            Assert.DoesNotContain("F-2", html);

            // Blank from and to dates are expected to lift the period, so the August bill appears.
            site.Text(Report, "SubmitBtn", "", "", veh, exp);
            Assert.Contains("F-2", site.Get("transportreports/rptexpenditurereport.aspx"));
        }

        [Fact]
        public void Totals_per_vehicle_and_head_for_a_month_a_period_and_a_year()
        {
            // The year list is expected to preselect the current year as
            // General.ConvertUTCTimeToIndianTime gives it.
            Assert.Contains("value=\"" + General.ConvertUTCTimeToIndianTime().Year + "\">", site.Get("rpttotalvehexpend.aspx"));
            // Random.Next's upper bound is exclusive, so the year lies in 2100–8999.
            string y = new Random().Next(2100, 9000).ToString();
            string a = Site.Unique("TS 06 "), b = Site.Unique("TS 07 "), head = Site.Unique("Diesel "), head2 = Site.Unique("Tyre ");
            int va = Site.AddVehicle(a), vb = Site.AddVehicle(b), exp = Head(head), exp2 = Head(head2);
            Bill(va, exp, "T-1", y + "-02-01", 100);
            Bill(va, exp, "T-2", y + "-02-28", 50);
            Bill(vb, exp2, "T-3", y + "-02-15", 1000);
            Bill(vb, exp, "T-4", y + "-07-15", 10);

            // Month mode takes the month number, the year, M and the month name used in the
            // heading.
            string month = site.Text(Totals, "ShowExpendituresReport", "2", y, "M", "February");
            Assert.Contains("FOR THE MONTH OF February, " + y, month);
            // The head row has vehicle a's 100 + 50 = 150.00, a blank (&nbsp;) cell for vehicle b
            // and a row total of 150.00.
            Assert.Contains("<b>" + head + "</b></td><td class='cellBorder' align='right'>150.00</td><td class='cellBorder'>&nbsp;</td><td align='right' class='cellBorder'>150.00</td>", month);
            // The TOTAL row sums each vehicle column, 150 and 1,000, and both together give
            // 1,150.00.
            Assert.Contains("<b>TOTAL</b></td><td align='right' class='cellBorder'><b>150.00</b></td><td align='right' class='cellBorder'><b>1,000.00</b></td><td align='right' class='cellBorder'><b>1,150.00</b>", month);
            Assert.Contains("Rupees One Thousand One Hundred Fifty Only", month);

            // Period mode counts the bill on the period's first day, so the start is inclusive. It
            // adds 50 + 1000 + 10 = 1,060 and leaves out the bill from the first of February.
            Assert.Contains("<b>1,060.00</b>", site.Text(Totals, "ShowExpendituresReport", "15/02/" + y, "31/07/" + y, "P", ""));
            // Year mode counts all four bills: 100 + 50 + 1000 + 10 = 1,160, written out in words.
            Assert.Contains("Rupees One Thousand One Hundred Sixty Only", site.Text(Totals, "ShowExpendituresReport", "", y, "Y", ""));
        }
    }
}
