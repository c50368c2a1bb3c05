/*
 * Exercises the vehicle upkeep screens (log book trips, fitness certificates, renewal heads,
 * renewals and the renewal record report) by calling their server methods through a signed-in
 * Site. It then checks the returned HTML fragments or reads the tables back with SQL. Each test
 * makes its own vehicles and heads under Site.Unique names, so no test relies on rows left by
 * another. These handlers answer "S" on success. The same calls made by Site(0), or by a bare
 * HttpClient, answer "SE", which is how the tests show that a signed-in user is needed.
 */
using System;
using Xunit;

namespace Transport.Tests
{
    public class UpkeepTests
    {
        /// <summary>
        /// A signed-in helper; xUnit builds a new class instance, and so a new Site, for each test.
        /// </summary>
        readonly Site site = new Site();

        /// <summary>
        /// Inserts a renewal head straight into the table and returns its new HeadId, so renewal
        /// tests get a head without going through the SaveHeadName handler.
        /// </summary>
        static int AddHead(string name)
        {
            return Convert.ToInt32(Site.Scalar("insert into tblVehicleRenewalHeads (HeadName) values (@n) returning HeadId", "@n", name));
        }

        [Fact]
        public void Log_book_trips_are_added_listed_edited_and_deleted()
        {
            string no = Site.Unique("LB ");
            int veh = Site.AddVehicle(no);
            Assert.Contains(no, site.Get("logbook.aspx"));
            // A serial of 0 asks for a new trip. The two trips fall on 5 and 6 March so the day
            // listing below can show that only one date is picked. Dates are day/month/year, which
            // is why the lookup matches '2026-03-05'.
            Assert.Equal("S", site.Text("logbook", "SaveLogBook", 0, veh, "05/03/2026", 100, 150, "Campus", "Town"));
            Assert.Equal("S", site.Text("logbook", "SaveLogBook", 0, veh, "06/03/2026", 150, 170, "Town", "Depot"));
            int serial = Convert.ToInt32(Site.Scalar("select SerialNo from tblLogBook where VehicleId = @v and TravelDate = '2026-03-05'", "@v", veh));

            string day = site.Text("logbook", "ShowDayReadings", veh, "05/03/2026", true, true);
            Assert.Contains("<td>Campus</td><td>Town</td><td align='right'>100</td><td align='right'>150</td>", day);
            // The edit link carries the trip's SerialNo, the same key passed back to SaveLogBook
            // and DeleteLogBook.
            Assert.Contains("_onEditClick(1," + serial + ")", day);
            Assert.DoesNotContain("Depot", day);

            // Passing the existing serial instead of 0 updates that trip in place, moving its end
            // reading from 150 to 160.
            Assert.Equal("S", site.Text("logbook", "SaveLogBook", serial, veh, "05/03/2026", 100, 160, "Campus", "Station"));
            Assert.Equal(160, Site.Scalar("select EndReading from tblLogBook where SerialNo = @s", "@s", serial));
            // Site(0) is refused with "SE" and the trip survives, so the signed-in delete on the
            // next line still finds it.
            Assert.Equal("SE", new Site(0).Text("logbook", "DeleteLogBook", serial));
            Assert.Equal("S", site.Text("logbook", "DeleteLogBook", serial));
            // With the only 5 March trip gone, the day listing is an empty string rather than an
            // empty table.
            Assert.Equal("", site.Text("logbook", "ShowDayReadings", veh, "05/03/2026", true, true));
        }

        [Fact]
        public void Upkeep_pages_of_logbook_and_fitness_send_a_signed_out_user_to_the_error_page()
        {
            // This client carries no session. The default handler follows redirects, so
            // RequestMessage.RequestUri is the final address, which must be the error page.
            var anonymous = new System.Net.Http.HttpClient { BaseAddress = new Uri(Site.Url) };
            foreach (string page in new[] { "logbook.aspx", "VehicleFitness.aspx" })
                Assert.Contains("ErrorPage.aspx", anonymous.GetAsync(page).Result.RequestMessage.RequestUri.ToString());
        }

        [Fact]
        public void Fitness_certificates_are_added_listed_and_edited()
        {
            string no = Site.Unique("FC ");
            int veh = Site.AddVehicle(no);
            Assert.Contains(no, site.Get("VehicleFitness.aspx"));
            // The certificate number, the two dates and the amount passed here come back in that
            // order in the list checked below.
            Assert.Equal("S", site.Text("Transport_VehicleFitness", "savVehcleFitness", 0, veh, "FC-1", "01/04/2026", "31/03/2027", 1500));
            int serial = Convert.ToInt32(Site.Scalar("select SerialNo from tblVehicleFitness where VehicleId = @v", "@v", veh));
            // The signed-out edit is refused with "SE", so the certificate still holds FC-1 until
            // the signed-in edit that follows.
            Assert.Equal("SE", new Site(0).Text("Transport_VehicleFitness", "savVehcleFitness", serial, veh, "FC-X", "01/04/2026", "30/09/2027", 1));
            Assert.Equal("S", site.Text("Transport_VehicleFitness", "savVehcleFitness", serial, veh, "FC-2", "01/04/2026", "30/09/2027", 1800));

            string list = site.Text("Transport_VehicleFitness", "getVehDetByNo", veh, true);
            Assert.Contains("<td style='display:none'>" + serial + "</td><td>FC-2</td><td>01/04/2026</td><td>30/09/2027</td><td align='right'>1800</td>", list);
            // FC-1 is gone because the edit replaced the row rather than adding a second
            // certificate.
            Assert.DoesNotContain("FC-1", list);
            // A fresh vehicle with no certificate gives an empty string.
            Assert.Equal("", site.Text("Transport_VehicleFitness", "getVehDetByNo", Site.AddVehicle(Site.Unique("FC ")), true));
        }

        [Fact]
        public void Renewal_heads_are_added_renamed_and_deleted()
        {
            string name = Site.Unique("Permit ");
            site.Get("vehiclerenewalhead.aspx");
            Assert.Equal("S", site.Text("Transport_vehiclerenewalhead", "SaveHeadName", 0, name));
            int id = Convert.ToInt32(Site.Scalar("select HeadId from tblVehicleRenewalHeads where HeadName = @n", "@n", name));
            // Each head row carries its HeadId as the name attribute and its head name as the
            // title, which is how the rename below is checked.
            Assert.Contains("<tr name='" + id + "' title='" + name + "'>", site.Text("Transport_vehiclerenewalhead", "LoadVehicleRenewalHeads"));

            Assert.Equal("S", site.Text("Transport_vehiclerenewalhead", "SaveHeadName", id, name + " Tax"));
            Assert.Contains("title='" + name + " Tax'", site.Text("Transport_vehiclerenewalhead", "LoadVehicleRenewalHeads"));
            Assert.Equal("S", site.Text("Transport_vehiclerenewalhead", "RemoveRenewalHead", id));
            // count(*) comes back as a long, so the expected value is 0L; an int 0 would not equal
            // the boxed long.
            Assert.Equal(0L, Site.Scalar("select count(*) from tblVehicleRenewalHeads where HeadId = @h", "@h", id));
        }

        [Fact]
        public void A_head_with_renewals_is_not_deleted()
        {
            int head = AddHead(Site.Unique("Tax "));
            int veh = Site.AddVehicle(Site.Unique("RH "));
            site.Get("vehiclerenewalentry.aspx");
            // The arguments are vehicle, head, payment date, amount, next renewal date, and the
            // previous due date, which is left empty for a first renewal.
            Assert.Equal("S", site.Text("Transport_vehiclerenewalentry", "SaveRenewalDetails", veh, head, "01/04/2026", "500", "31/03/2027", ""));
            // Any reply other than "S" passes here; the count below proves the head is still
            // stored.
            Assert.NotEqual("S", site.Text("Transport_vehiclerenewalhead", "RemoveRenewalHead", head));
            Assert.Equal(1L, Site.Scalar("select count(*) from tblVehicleRenewalHeads where HeadId = @h", "@h", head));
        }

        [Fact]
        public void Renewals_are_saved_listed_latest_first_and_the_latest_removed()
        {
            string headName = Site.Unique("Road Tax ");
            int head = AddHead(headName);
            int veh = Site.AddVehicle(Site.Unique("RN "));
            Assert.Contains(headName, site.Get("vehiclerenewalentry.aspx"));
            const string page = "Transport_vehiclerenewalentry";

            // With no previous due date, the period starts at the payment date: 01/04/2026 plus 12
            // months is 01/04/2027, and one day less gives 31/03/2027.
            string next = site.Text(page, "CalculateNextRenewalDate", "01/04/2026", 12, "");
            Assert.Equal("31/03/2027", next);
            Assert.Equal("S", site.Text(page, "SaveRenewalDetails", veh, head, "01/04/2026", "1200", next, ""));
            // Paid before the current due date: the new period runs on from the due date.
            next = site.Text(page, "CalculateNextRenewalDate", "10/03/2027", 6, "31/03/2027");
            // Counting from the due date, 31/03/2027 plus 6 months is 30/09/2027, and one day less
            // gives 29/09/2027.
            Assert.Equal("29/09/2027", next);
            // The first date is the payment date and the second the last renewal date. A payment a
            // day before 01/04/2026 gets the message, while a later one gets an empty string.
            Assert.Equal("Payment date shouldn't less than last renewal date", site.Text(page, "CheckPaymentDateAndLastRenewalDate", "31/03/2026", "01/04/2026"));
            Assert.Equal("", site.Text(page, "CheckPaymentDateAndLastRenewalDate", "10/03/2027", "01/04/2026"));
            Assert.Equal("S", site.Text(page, "SaveRenewalDetails", veh, head, "10/03/2027", "700.5", next, "31/03/2027"));

            string list = site.Text(page, "FillVehicleRenewalDetails", veh, head, true);
            Assert.Contains("Next Renewal Date:&nbsp;29/09/2027", list);
            int latest = Convert.ToInt32(Site.Scalar("select max(SerialNo) from tblVehicleRenewals where VehicleId = @v", "@v", veh));
            // The latest renewal is listed first as row 1, with its previous due date, the amount
            // to two decimals (700.5 shows as 700.50) and a span in the last cell that the older
            // row lacks.
            Assert.Contains("<tr name='" + latest + "'><td>1</td><td>10/03/2027</td><td>31/03/2027</td><td align='right'>700.50</td><td><span", list);
            // The first renewal, now row 2, has an empty previous-due cell because it was saved
            // with "".
            Assert.Contains("<td>2</td><td>01/04/2026</td><td></td><td align='right'>1200.00</td><td></td>", list);

            // Removing, like saving, asks for a signed-in user.
            Assert.Equal("SE", new Site(0).Text(page, "RemoveRenewal", veh, head, latest, "10/03/2027", "31/03/2027", "700.50"));
            Assert.Equal("S", site.Text(page, "RemoveRenewal", veh, head, latest, "10/03/2027", "31/03/2027", "700.50"));
            // Removing the latest renewal brings the next renewal date back to the first renewal's
            // 31/03/2027.
            Assert.Contains("Next Renewal Date:&nbsp;31/03/2027", site.Text(page, "FillVehicleRenewalDetails", veh, head, true));
        }

        [Fact]
        public void A_renewal_is_not_saved_without_a_signed_in_user()
        {
            int head = AddHead(Site.Unique("Permit "));
            int veh = Site.AddVehicle(Site.Unique("RS "));
            var anonymous = new System.Net.Http.HttpClient { BaseAddress = new Uri(Site.Url) };
            // The handler's arguments are posted as a JSON array in the same order as the
            // SaveRenewalDetails calls above. This bypasses the Site helper, so no session goes
            // with the request.
            var body = new System.Net.Http.StringContent("[" + veh + "," + head + ",\"01/04/2026\",\"100\",\"31/03/2027\",\"\"]");
            string json = anonymous.PostAsync("ajax/Transport_vehiclerenewalentry.ashx?m=SaveRenewalDetails", body).Result.Content.ReadAsStringAsync().Result;
            // The reply's value is "SE", and the count below shows no renewal row was written for
            // the vehicle.
            Assert.Contains("\"value\":\"SE\"", json);
            Assert.Equal(0L, Site.Scalar("select count(*) from tblVehicleRenewals where VehicleId = @v", "@v", veh));
        }

        [Fact]
        public void Renewal_record_shows_each_vehicles_latest_renewal_with_overdue_dates_in_red()
        {
            string headName = Site.Unique("Permit ");
            int head = AddHead(headName);
            // Three vehicles are set up: one whose only renewal is long past, one renewed into the
            // future, and one with no renewal at all.
            string due = Site.Unique("RR "), ok = Site.Unique("RR "), none = Site.Unique("RR ");
            int vDue = Site.AddVehicle(due), vOk = Site.AddVehicle(ok);
            Site.AddVehicle(none);
            // The date is a year from today, so this due date is never overdue whenever the test
            // runs.
            string future = DateTime.Today.AddYears(1).ToString("dd/MM/yyyy");
            const string page = "Transport_vehiclerenewalentry";
            site.Get("vehiclerenewalentry.aspx");
            Assert.Equal("S", site.Text(page, "SaveRenewalDetails", vDue, head, "01/01/2020", "300", "31/12/2020", ""));
            Assert.Equal("S", site.Text(page, "SaveRenewalDetails", vOk, head, "01/01/2020", "300", "31/12/2020", ""));
            Assert.Equal("S", site.Text(page, "SaveRenewalDetails", vOk, head, "01/01/2021", "450", future, "31/12/2020"));

            site.Get("rptvehiclerenewalrecord.aspx");
            string report = site.Text("Transport_rptvehiclerenewalrecord", "ShowVehicleRenewalRecord");
            Assert.Contains(headName + "</td>", report);
            Assert.Contains(due + "</td>", report);
            // The past due date 31/12/2020 is shown in red.
            Assert.Contains("style='color:red'>31/12/2020</td><td class='cellBorder' align='right'>300.00</td>", report);
            // For vOk, only the latest renewal is reported: the future date is centred without
            // red, with 450.00 rather than the first renewal's 300.00.
            Assert.Contains("<td class='cellBorder' align='center'>" + future + "</td><td class='cellBorder' align='right'>450.00</td>", report);
            // A vehicle with no renewal still appears in the report.
            Assert.Contains(none + "</td>", report);
        }
    }
}
