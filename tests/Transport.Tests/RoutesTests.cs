/*
 * Drives the route, halt, driver and vehicle screens end to end through Site, with every test
 * making its own rows under unique names, because all tests share one database. Setup rows are put
 * straight into the tables with Site.Scalar. The page's Ajax methods are then called through
 * site.Text or site.Call, and the test checks either the returned HTML or the tables themselves. A
 * route has to be saved before RouteId can find it by number, and Halts reads back whatever halts
 * the screens left on a route. A Site built with user 0 has not signed in, and every write it
 * attempts is expected to answer "SE".
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Transport.Tests
{
    public class RoutesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test signs in afresh as the default
        /// user 1.
        /// </summary>
        readonly Site site = new Site();

        /// <summary>
        /// Inserts the halt directly and returns the id that the insert's returning clause gives
        /// back; the amount defaults to 10.
        /// </summary>
        static int AddHalt(string name, decimal amount = 10)
        {
            return Convert.ToInt32(Site.Scalar("insert into tblHalts (HaltName, Amount) values (@n, @a) returning HaltId", "@n", name, "@a", amount));
        }

        static int AddDriver(string name)
        {
            return Convert.ToInt32(Site.Scalar("insert into tblDrivers (DriverName, MobileNo) values (@n, '9000000009') returning DriverId", "@n", name));
        }

        /// <summary>
        /// Route numbers come from Site.Unique, so the lookup matches the one route a test saved.
        /// </summary>
        static int RouteId(string no) { return Convert.ToInt32(Site.Scalar("select RouteId from tblRoutes where RouteNo = @no", "@no", no)); }

        /// <summary>
        /// Builds a text signature of the route's halts: each halt becomes name=amount@bustime, and
        /// the entries are sorted on that text and joined with ";". A halt HaltB at 20.50 with no
        /// bus time gives "HaltB=20.50@". A route with no halts gives the empty string.
        /// </summary>
        static string Halts(int routeId)
        {
            return string.Join(";", Site.Sql("select h.HaltName || '=' || rh.Amount || '@' || coalesce(rh.BusTime, '') from tblRouteHalts rh join tblHalts h on h.HaltId = rh.HaltId where rh.RouteId = @r order by 1", "@r", routeId)
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        [Fact]
        public void Routes_screen_saves_lists_and_edits_a_route_with_its_halts()
        {
            string veh = Site.Unique("AP R "), no = Site.Unique("R"), driver = Site.Unique("Driver ");
            int vehId = Site.AddVehicle(veh), start = AddHalt(Site.Unique("Start ")), h1 = AddHalt(Site.Unique("HaltA ")), h2 = AddHalt(Site.Unique("HaltB ")), drv = AddDriver(driver);
            // (?s) lets .* run across line breaks, so the vehicle option must come somewhere
            // before the driver option in the page.
            Assert.Matches("(?s)>" + veh + "</option>.*>" + driver + "</option>", site.Get("routes.aspx"));
            // ShowHalts tags each halt with a name attribute that holds its id.
            Assert.Contains("name='" + h1 + "'", site.Text("Transport_routes", "ShowHalts"));

            // Route id 0 saves a new route. Halt ids, amounts and bus times are parallel arrays
            // matched by index, so h2 gets 20.50 and no time, and the driver id comes last.
            Assert.Equal("S", site.Text("Transport_routes", "SaveRoute", 0, no, vehId, start, new[] { h1, h2 }, new[] { "15.00", "20.50" }, new[] { "07:15 AM", "" }, drv));
            int id = RouteId(no);
            string list = site.Text("Transport_routes", "ShowAllRoutes", true, true, true);
            Assert.Contains("<td>" + no + "</td><td>" + veh + "</td><td name='" + start + "'>", list);
            Assert.Contains("<td name='" + drv + "'>" + driver + "</td><td>9000000009</td>", list);
            // Call returns the rows as JSON objects keyed by lower-case column names.
            var halts = site.Call("Transport_routes", "ShowHaltsByRoute", id);
            Assert.Equal("07:15 AM", (string)halts.First(h => (int)h["haltid"] == h1)["bustime"]);
            Assert.Equal(20.5m, (decimal)halts.First(h => (int)h["haltid"] == h2)["amount"]);

            Assert.Equal("S", site.Text("Transport_routes", "SaveRoute", id, no, 0, start, new[] { h2 }, new[] { "21.00" }, new[] { "08:00 AM" }, 0));
            // count(*) comes back as a 64-bit value, hence 0L.
            Assert.Equal(0L, Site.Scalar("select count(*) from tblRouteHalts where RouteId = @r and HaltId = @h", "@r", id, "@h", h1));
            // A halt is on one route at a time: saving it on another route takes it off this one.
            site.Text("Transport_routes", "SaveRoute", 0, no + "B", 0, 0, new[] { h2 }, new[] { "5" }, new[] { "" }, 0);
            Assert.Equal("", Halts(id));
        }

        [Fact]
        public void Route_and_halts_screen_maps_text_onto_the_tables_and_lists_six_columns()
        {
            Assert.Contains("OnGetAllRoutes()", site.Get("RouteAndHalts.aspx"));
            string no = Site.Unique("T"), start = Site.Unique("Station "), known = Site.Unique("Known "), fresh = Site.Unique("Fresh "), driver = "ravi " + new Random().Next(100000, 999999);
            int knownId = AddHalt(known, 30);
            Assert.Equal("S", site.Text("RouteAndHalts", "InstUpdtRoute", 0, no, 0, start, known.ToLower() + "," + fresh + ",", "12,14.5,", "07:00 AM,07:20 AM,", driver, "9111111111", ",,"));
            int id = RouteId(no);
            Assert.Equal(start, Site.Scalar("select h.HaltName from tblRoutes r join tblHalts h on h.HaltId = r.StartPointId where r.RouteId = @r", "@r", id));
            Assert.Equal("9111111111", Site.Scalar("select d.MobileNo from tblRoutes r join tblDrivers d on d.DriverId = r.DriverId where r.RouteId = @r and d.DriverName = @n", "@r", id, "@n", "Ravi " + driver.Substring(5)));
            // The signature sorts Fresh before Known, and the amount 12 reads back as 12.00.
            Assert.Equal(fresh + "=14.50@07:20 AM;" + known + "=12.00@07:00 AM", Halts(id));

            // The row is found by its hidden first cell, which holds the route id; .*? stops the
            // match at that row's own </tr>.
            string row = Regex.Match(site.Text("RouteAndHalts", "GetAllRoutes", true, true), "<tr><td style='display:none'>" + id + "</td>.*?</tr>").Value;
            // The eight cells include the hidden id cell.
            Assert.Equal(8, Regex.Matches(row, "<td").Count);
            // The vehicle cell is empty because vehicle id 0 was saved.
            Assert.Contains("<td>" + no + "</td><td></td><td>" + start + "</td>", row);

            // Takes the route id and returns pipe-separated lists of names, amounts and times,
            // each comma-terminated and in the same order the signature uses.
            string lists = site.Text("RouteAndHalts", "getRouteByNo", id);
            Assert.StartsWith(fresh + "," + known + ",|14.50,12.00,|07:20 AM,07:00 AM,|", lists);
            // Giving knownId in the id list renames that halt and sets its amount to 13 with a
            // blank time. The fresh halt is not in the lists, so it leaves the route.
            Assert.Equal("S", site.Text("RouteAndHalts", "InstUpdtRoute", id, no, 0, start, "Renamed" + knownId + ",", "13,", ",", "", "", knownId + ","));
            // The blank bus time leaves nothing after the "@".
            Assert.Equal("Renamed" + knownId + "=13.00@", Halts(id));
        }

        [Fact]
        public void Deleting_a_route_removes_its_halts_but_a_route_with_students_gives_the_database_message()
        {
            int h = AddHalt(Site.Unique("Del "));
            string no = Site.Unique("D"), roll = Site.Unique("X");
            site.Text("Transport_routes", "SaveRoute", 0, no, 0, 0, new[] { h }, new[] { "5" }, new[] { "" }, 0);
            int id = RouteId(no);
            // A student subscription that points at the route gives the route delete a row in
            // tblStudentHalts that refers to it.
            Site.Scalar("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate) values (@roll, @r, @h, current_date)", "@roll", roll, "@r", id, "@h", h);
            Assert.Equal("SE", new Site(0).Text("Transport_routes", "DeleteRoute", id));
            // The signed-in delete returns the database's error text instead of "S".
            Assert.Contains("foreign key", site.Text("Transport_routes", "DeleteRoute", id));
            // The failed delete leaves the route's halts in place.
            Assert.NotEqual("", Halts(id));

            Site.Scalar("delete from tblStudentHalts where RollNumber = @roll", "@roll", roll);
            Assert.Equal("SE", new Site(0).Text("RouteAndHalts", "delRoute", id));
            Assert.Equal("S", site.Text("RouteAndHalts", "delRoute", id));
            // Deleting the route also took its tblRouteHalts rows.
            Assert.Equal(0L, Site.Scalar("select count(*) from tblRouteHalts where HaltId = @h", "@h", h));
        }

        [Fact]
        public void Halts_screen_adds_edits_lists_and_deletes_halts()
        {
            Assert.Contains("_onBodyLoad()", site.Get("halts.aspx"));
            string name = Site.Unique("Halt ");
            Assert.Equal("S", site.Text("Transport_halts", "SaveHaltName", 0, name, 12.5));
            int id = Convert.ToInt32(Site.Scalar("select HaltId from tblHalts where HaltName = @n", "@n", name));
            Assert.Equal("S", site.Text("Transport_halts", "SaveHaltName", id, name + "X", 13));
            // The amount is listed right-aligned with two decimals, so 13 shows as 13.00.
            Assert.Matches("<tr name='" + id + "' .*" + name + "X</td><td align='right'>13.00</td>", site.Text("Transport_halts", "ShowHaltNames", true, true, true));

            string r = Site.Unique("H");
            // The halt is both the start point and a halt of route r.
            site.Text("Transport_routes", "SaveRoute", 0, r, 0, id, new[] { id }, new[] { "13" }, new[] { "" }, 0);
            Assert.Contains("foreign key", site.Text("Transport_halts", "DeleteHalt", id));
            site.Text("Transport_routes", "SaveRoute", RouteId(r), r, 0, 0, new[] { id }, new[] { "13" }, new[] { "" }, 0);
            Assert.Equal("SE", new Site(0).Text("Transport_halts", "SaveHaltName", id, name + "Y", 1));
            Assert.Equal("SE", new Site(0).Text("Transport_halts", "DeleteHalt", id));
            Assert.Equal("S", site.Text("Transport_halts", "DeleteHalt", id));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblHalts where HaltId = @h", "@h", id));
        }

        [Fact]
        public void Halt_updation_moves_halts_to_another_route()
        {
            int h1 = AddHalt(Site.Unique("Move ")), h2 = AddHalt(Site.Unique("Stay "));
            string a = Site.Unique("F"), b = Site.Unique("T"), veh = Site.Unique("AP HU ");
            // Route a gets the vehicle and both halts, and route b starts with empty arrays.
            site.Text("Transport_routes", "SaveRoute", 0, a, Site.AddVehicle(veh), 0, new[] { h1, h2 }, new[] { "5", "6" }, new[] { "", "" }, 0);
            site.Text("Transport_routes", "SaveRoute", 0, b, 0, 0, new int[0], new string[0], new string[0], 0);
            // Each vehicle option carries its route's number as its title.
            Assert.Contains("title=\"" + a + "\">" + veh + "</option>", site.Get("haltupdation.aspx"));
            // With "F", each listed halt carries its current route id as its title.
            Assert.Contains("<option value='" + h1 + "' title='" + RouteId(a) + "'>", site.Text("Transport_haltupdation", "FillHalts", RouteId(a), "F"));
            string roll = Site.Unique("9");
            NsCAPDAL.Db.Execute("insert into tblStudentHalts (RollNumber, RouteId, HaltId, SubDate) values (@s, @r, @h, '2026-06-01'); " +
                "insert into tblEmployeeHalts (EmployeeId, RouteId, HaltId, SubDate) values (-@h, @r, @h, '2026-06-01')", "@s", roll, "@r", RouteId(a), "@h", h1);

            Assert.Equal("S", site.Text("Transport_haltupdation", "HaltRouteUpdate", RouteId(b), new[] { h1 }));
            Assert.Equal(h1, Site.Scalar("select HaltId from tblRouteHalts where RouteId = @r", "@r", RouteId(b)));
            Assert.Equal(h2, Site.Scalar("select HaltId from tblRouteHalts where RouteId = @r", "@r", RouteId(a)));
            Assert.Equal(RouteId(b), Site.Scalar("select RouteId from tblStudentHalts where RollNumber = @s", "@s", roll));
            Assert.Equal(RouteId(b), Site.Scalar("select RouteId from tblEmployeeHalts where EmployeeId = -@h", "@h", h1));
        }

        [Fact]
        public void Routes_report_shows_routes_their_halts_a_halt_search_and_the_halts()
        {
            site.Get("routesreport.aspx");
            string no = Site.Unique("P"), start = Site.Unique("Begin "), halt = Site.Unique("Zoo ");
            site.Text("RouteAndHalts", "InstUpdtRoute", 0, no, 0, start, halt + ",", "9,", "06:30 AM,", "", "", ",");
            int id = RouteId(no);
            // The option shows the route number padded to ten characters, then " =>" and the start
            // point in upper case. A seven-character number such as "P" plus six gets three
            // trailing spaces.
            Assert.Contains("<option value='" + id + "'>" + no.PadRight(10) + " =>" + start.ToUpper() + "</option>", site.Text("Transport_routesreport", "FillRoutes"));
            // Cells run halt name, bus time, then the amount with two decimals.
            Assert.Contains("<td align='left' class='cellBorder'>" + halt + "</td><td align='left' class='cellBorder'>06:30 AM</td><td align='right' class='cellBorder'>9.00</td>",
                site.Text("Transport_routesreport", "ShowHalts", id, true));
            // The search uses a lower-case slice from inside the halt name, so it must match part
            // of a name regardless of case. The hit links to _showHalts with the route id and
            // shows the halt name in upper case.
            Assert.Contains("_showHalts(" + id + ")'>" + no + "</span></td><td align='left'>" + halt.ToUpper(),
                site.Text("Transport_routesreport", "HaltSearch", halt.Substring(2, 6).ToLower()));
            Assert.Contains(halt + "</td><td class='cellBorder' align='right'>9.00</td>", site.Text("Transport_routesreport", "ShowOnlyHalts"));
        }

        [Fact]
        public void Route_screens_show_stored_route_halt_and_driver_names_as_text()
        {
            // Each name carries markup and an ampersand, so every screen below must HTML-encode
            // stored names rather than emit them as markup.
            string halt = Site.Unique("Gate <b>2</b> & "), no = Site.Unique("R<i>9</i>"), veh = Site.Unique("AP <u>7</u> "), driver = Site.Unique("Ravi <s>K</s> ");
            int h = AddHalt(halt), r;
            site.Text("Transport_routes", "SaveRoute", 0, no, Site.AddVehicle(veh), h, new[] { h }, new[] { "5" }, new[] { "" }, AddDriver(driver));
            r = RouteId(no);
            string eHalt = WebUtility.HtmlEncode(halt), eNo = WebUtility.HtmlEncode(no);
            string routes = site.Text("Transport_routes", "ShowAllRoutes", true, true, true);
            Assert.Contains("<td>" + eNo + "</td><td>" + WebUtility.HtmlEncode(veh) + "</td><td name='" + h + "'>" + eHalt + "</td><td name='", routes);
            Assert.Contains("'>" + WebUtility.HtmlEncode(driver) + "</td>", routes);
            Assert.Contains("<td>" + eHalt + "</td>", site.Text("Transport_routes", "ShowHalts"));
            Assert.Contains("<td align='left'>" + eHalt + "</td>", site.Text("Transport_halts", "ShowHaltNames", true, true, true));
            Assert.Contains("<td>" + eNo + "</td><td>" + WebUtility.HtmlEncode(veh) + "</td><td>" + eHalt + "</td>", site.Text("RouteAndHalts", "GetAllRoutes", true, true));
            // The names are upper-cased first and encoded after, matching how FillRoutes shows
            // them.
            Assert.Contains(">" + WebUtility.HtmlEncode(no.ToUpper()) + " =>" + WebUtility.HtmlEncode(halt.ToUpper()) + "</option>", site.Text("Transport_routesreport", "FillRoutes"));
            string report = site.Text("Transport_routesreport", "ShowHalts", r, true);
            Assert.Contains("align='left'>" + eNo + "</td>", report);
            Assert.Contains("<td align='left' class='cellBorder'>" + eHalt + "</td>", report);
            // The search text is the halt name's last six characters, taken from its unique
            // suffix.
            Assert.Contains(">" + eNo + "</span></td><td align='left'>" + WebUtility.HtmlEncode(halt.ToUpper()), site.Text("Transport_routesreport", "HaltSearch", halt.Substring(halt.Length - 6)));
            Assert.Contains("<td class='cellBorder' align='left'>" + eHalt + "</td>", site.Text("Transport_routesreport", "ShowOnlyHalts"));
            Assert.Contains("'>" + eHalt + "</option>", site.Text("Transport_haltupdation", "FillHalts", r, "F"));
            Assert.Contains("'>" + eHalt + "</option>", site.Text("Transport_StudentsHalt", "FillHalts", r));
            Assert.Contains("'>" + eHalt + "</option>", site.Text("subscription", "getHalts", r));
            Assert.Contains("'>" + eHalt + "</option>", site.Text("Transport_EmpSubscription", "getHalts", r));
            Assert.Contains("'>" + eNo + "</option>", site.Text("Transport_EmpSubscription", "getRoutes"));
            Assert.Contains("<td align='left' class='cellBorder'>" + WebUtility.HtmlEncode(veh) + "</td>", site.Text("Transport_rptvehicles", "VehiclesListReport"));
        }

        [Fact]
        public void Drivers_screen_picks_staff_saves_lists_and_removes_a_driver()
        {
            Assert.Contains(">Transport</option>", site.Get("drivers.aspx"));
            // Expects a staff member with id 2 and code E002 in the list for 1; the test does not
            // add this row itself.
            Assert.Contains("value='2' onclick='setStaffDetails(this)'/></td><td align='left' name='16/08/2010'>E002</td>", site.Text("Transport_drivers", "FillStaffList", 1));
            string name = Site.Unique("Padma ");
            // Driver id 0 adds a new driver, and dates are sent as dd/MM/yyyy text.
            Assert.Equal("S", site.Text("Transport_drivers", "SaveDriverDetails", 0, 2, "E002", name, "4 Temple St", "9800000002", "22/03/1985", "", "DL-1", "31/12/2027", "6"));
            // Columns come back with lower-case names, so the row is read as row["driverid"].
            var row = Site.Sql("select * from tblDrivers where DriverName = @n", "@n", name).Rows[0];
            Assert.Contains("<td align='left'>" + name + "</td><td align='left'>9800000002</td><td align='center'>22/03/1985</td><td align='center'></td><td align='left'>DL-1</td>",
                site.Text("Transport_drivers", "ShowDriversList", true, true, true));
            // A visitor who has not signed in neither saves nor removes a driver.
            Assert.Equal("SE", new Site(0).Text("Transport_drivers", "SaveDriverDetails", row["driverid"], 0, "", name + "X", "", "", "", "", "", "", "1"));
            Assert.Equal("SE", new Site(0).Text("Transport_drivers", "RemoveDriver", row["driverid"]));
            Assert.Equal("S", site.Text("Transport_drivers", "RemoveDriver", row["driverid"]));
            // A space typed into the experience field is taken as no experience.
            Assert.Equal("S", site.Text("Transport_drivers", "SaveDriverDetails", 0, 0, "", name, "", "", "", "", "", "", " "));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblDrivers where DriverId = @d", "@d", row["driverid"]));
        }

        [Fact]
        public void Drivers_report_shows_days_left_and_a_driver_saved_without_a_valid_date()
        {
            site.Get("rptdrivers.aspx");
            // The licence validity is eleven days after today in Indian time, written dd/MM/yyyy.
            string with = Site.Unique("Valid "), without = Site.Unique("NoDate "), valid = General.ConvertUTCTimeToIndianTime().AddDays(11).ToString("dd/MM/yyyy");
            site.Text("Transport_drivers", "SaveDriverDetails", 0, 0, "", with, "", "", "", "", "", valid, "1");
            site.Text("Transport_drivers", "SaveDriverDetails", 0, 0, "", without, "", "", "", "", "", "", "1");
            string report = site.Text("Transport_rptdrivers", "ShowDriversList");
            // The pattern accepts either 10 or 11 for the days-left count in both the title and
            // name attributes.
            Assert.Matches("title='1[01]' name='1[01]'>" + valid, report);
            // A driver saved with no validity date still gets a row in the report.
            Assert.Contains(without + "</td>", report);
        }

        [Fact]
        public void Drivers_and_vehicles_go_out_as_Excel_downloads()
        {
            string driver = Site.Unique("Excel "), veh = Site.Unique("AP XL ");
            AddDriver(driver);
            Site.AddVehicle(veh);
            // Each entry splits into page, expected download file name and a cell the sheet must
            // hold.
            foreach (var page in new[] { "ExcelDrivers.aspx|Drivers.xls|" + driver, "ExcelVehicle.aspx|Vehicles.xls|" + veh }.Select(x => x.Split('|')))
            {
                var response = site.Response(page[0]);
                Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
                Assert.Equal(page[1], response.Content.Headers.ContentDisposition.FileName);
                // The download body is an HTML table that is served with the Excel content type.
                Assert.Contains("<td>" + page[2] + "</td>", response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
