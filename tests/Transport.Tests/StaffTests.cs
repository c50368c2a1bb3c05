/*
 * Covers the staff transport subscription screen through its Ajax methods: listing routes, halts,
 * departments and designations, listing who is or is not subscribed, and subscribing and
 * unsubscribing picked employees. The helpers put routes, halts, employees and subscriptions
 * straight into the tables, and each test then checks the screen's HTML or the tblEmployeeHalts
 * rows. The tests share one database, so they are told apart by unique codes and by route and halt
 * ids, never by row counts across the whole table.
 */
using System;
using Xunit;

namespace Transport.Tests
{
    public class StaffTests
    {
        /// <summary>
        /// Every Ajax call in this class goes to this handler type.
        /// </summary>
        const string Page = "Transport_EmpSubscription";
        readonly Site site = new Site();

        // A route with one halt at the given amount; returns { routeId, haltId }.
        static int[] AddRouteHalt(double amount)
        {
            // Adds the halt, then a route that starts at it, then the halt on that route at the
            // same amount and a fixed bus time.
            int halt = Convert.ToInt32(Site.Scalar("insert into tblHalts (HaltName, Amount) values (@n, @a) returning HaltId", "@n", Site.Unique("Halt "), "@a", amount));
            int route = Convert.ToInt32(Site.Scalar("insert into tblRoutes (RouteNo, StartPointId) values (@n, @h) returning RouteId", "@n", Site.Unique("R"), "@h", halt));
            Site.Scalar("insert into tblRouteHalts (RouteId, HaltId, Amount, BusTime) values (@r, @h, @a, '07:30 AM')", "@r", route, "@h", halt, "@a", amount);
            return new[] { route, halt };
        }

        // An employee of department 3 (TRN), designation 3 (Driver); returns { id, code }.
        static object[] AddEmployee()
        {
            string code = Site.Unique("T");
            int id = Convert.ToInt32(Site.Scalar("insert into tblEmployees (EmployeeCode, EmployeeName, DepartmentId, DesignationId) values (@c, @n, 3, 3) returning EmployeeId", "@c", code, "@n", "Emp " + code));
            return new object[] { id, code };
        }

        static void Subscribe(int emp, int[] rh, string date)
        {
            // Every subscription is for 450 whatever the halt's amount, and the date text is cast
            // to a date in the query.
            Site.Scalar("insert into tblEmployeeHalts (EmployeeId, RouteId, HaltId, SubDate, Amount) values (@e, @r, @h, cast(@d as date), 450)", "@e", emp, "@r", rh[0], "@h", rh[1], "@d", date);
        }

        [Fact]
        public void Page_lists_routes_their_halts_with_amount_and_the_filters()
        {
            // The page's load script must call all five list methods.
            Assert.Contains("getRoutes(); getHalts() ;getHaltSubscriptions(); getDepartments(); getDesignations()", site.Get("empsubscription.aspx?type=E"));
            int[] rh = AddRouteHalt(725);
            Assert.Contains("<option value='" + rh[0] + "'>", site.Text(Page, "getRoutes"));
            // The halt option's title starts with the halt amount, 725.
            Assert.Contains("<option value='" + rh[1] + "' title='725", site.Text(Page, "getHalts", rh[0]));
            Assert.Contains("<option value='3'>TRN</option>", site.Text(Page, "getDepartments"));
            Assert.Contains("<option value='3'>Driver</option>", site.Text(Page, "getDesignations"));
        }

        [Fact]
        public void Halt_subscriptions_list_only_active_employees_of_that_halt()
        {
            // The second route gives employee b a halt other than a's.
            int[] rh = AddRouteHalt(450), other = AddRouteHalt(450);
            object[] a = AddEmployee(), b = AddEmployee(), c = AddEmployee();
            Subscribe((int)a[0], rh, "2026-07-01");
            Subscribe((int)b[0], other, "2026-07-01");
            Subscribe((int)c[0], rh, "2026-07-01");
            // c stays subscribed at a's halt but is made inactive, so the list must leave it out.
            Site.Scalar("update tblEmployeeHalts set IsActive = false where EmployeeId = @e", "@e", c[0]);
            Site.Scalar("update tblEmployees set EmployeeName = EmployeeName || ' <i>Jr</i>' where EmployeeId = @e", "@e", a[0]);

            string html = site.Text(Page, "getHaltSubscriptions", rh[0], rh[1]);
            // The amount shows with two decimals and the date as dd/MM/yyyy.
            Assert.Contains("<td>" + a[1] + "</td><td>Emp " + a[1] + " &lt;i&gt;Jr&lt;/i&gt;</td><td>450.00</td><td>01/07/2026</td>", html);
            Assert.DoesNotContain((string)b[1], html);
            Assert.DoesNotContain((string)c[1], html);
            // Route and halt 0 match nothing and give the empty-list message.
            Assert.Contains("No subscriptions found", site.Text(Page, "getHaltSubscriptions", 0, 0));
        }

        [Fact]
        public void Unsubscribed_list_filters_and_leaves_out_subscribed_and_picked_employees()
        {
            object[] a = AddEmployee(), b = AddEmployee(), c = AddEmployee();
            Subscribe((int)c[0], AddRouteHalt(100), "2026-07-01");
            // The arguments are department, designation and a comma list of ids already picked. b
            // is left out because it is picked, and c because it is subscribed.
            string html = site.Text(Page, "getEmployeesNotSubScribedForTransport", 3, 3, b[0] + ",0");
            Assert.Contains("<td>" + a[1] + "</td>", html);
            Assert.DoesNotContain((string)b[1], html);
            Assert.DoesNotContain((string)c[1], html);
            // When a department is chosen, the Department column is hidden.
            Assert.Contains("<th style='display:none'>Department</th>", html);
            Assert.DoesNotContain((string)a[1], site.Text(Page, "getEmployeesNotSubScribedForTransport", 1, 0, ""));
            // Department 0 matches any department, and each row then shows the department name.
            Assert.Contains("<td>Emp " + a[1] + "</td><td >Transport</td>", site.Text(Page, "getEmployeesNotSubScribedForTransport", 0, 3, ""));
            // No employee of department 3 has designation 1, so the empty message shows.
            Assert.Contains("No data found", site.Text(Page, "getEmployeesNotSubScribedForTransport", 3, 1, ""));
        }

        [Fact]
        public void Picked_employees_are_subscribed_on_the_date_given_or_today()
        {
            int[] rh = AddRouteHalt(600);
            object[] a = AddEmployee(), b = AddEmployee();
            Assert.Equal("S", site.Text(Page, "saveEmployeeSubscriptions", rh[0], rh[1], new[] { a[0].ToString() }, 600.5, "25/12/2026"));
            Assert.Equal("S", site.Text(Page, "saveEmployeeSubscriptions", rh[0], rh[1], new[] { a[0].ToString(), b[0].ToString() }, 600, ""));

            // Ordering by SerialNo lists the rows in the order they were saved.
            var rows = Site.Sql("select EmployeeId, Amount, to_char(SubDate, 'DD/MM/YYYY') as d from tblEmployeeHalts where RouteId = @r and HaltId = @h and IsActive order by SerialNo", "@r", rh[0], "@h", rh[1]);
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal(600.5m, rows.Rows[0]["amount"]);
            Assert.Equal("25/12/2026", rows.Rows[0]["d"]);
            Assert.Equal(b[0], rows.Rows[1]["employeeid"]);
            Assert.Equal(General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy"), rows.Rows[1]["d"]);
        }

        [Fact]
        public void Checked_employees_are_unsubscribed_with_remarks_for_the_deregistered_list()
        {
            int[] rh = AddRouteHalt(300), other = AddRouteHalt(300);
            object[] a = AddEmployee(), b = AddEmployee(), c = AddEmployee();
            Subscribe((int)a[0], rh, "2026-06-01");
            Subscribe((int)b[0], rh, "2026-06-01");
            Subscribe((int)c[0], other, "2026-06-01");

            Assert.Equal("SE", new Site(0).Text(Page, "deleteEmployeeSubscriptions", a[0] + "," + c[0], rh[0].ToString(), rh[1].ToString(), ""));
            Assert.Equal("S", site.Text(Page, "deleteEmployeeSubscriptions", a[0] + "," + c[0], rh[0].ToString(), rh[1].ToString(), "Left the college"));

            var row = Site.Sql("select IsActive, UnSubDate, Remarks from tblEmployeeHalts where EmployeeId = @e", "@e", a[0]).Rows[0];
            Assert.False((bool)row["isactive"]);
            // The unsubscribe date is today's date in Indian time.
            Assert.Equal(General.ConvertUTCTimeToIndianTime().Date, row["unsubdate"]);
            Assert.Equal("Left the college", row["remarks"]);
            Assert.Equal(true, Site.Scalar("select IsActive from tblEmployeeHalts where EmployeeId = @e", "@e", b[0]));
            Assert.Equal(true, Site.Scalar("select IsActive from tblEmployeeHalts where EmployeeId = @e", "@e", c[0]));
            Assert.DoesNotContain((string)a[1], site.Text(Page, "getHaltSubscriptions", rh[0], rh[1]));
        }
    }
}
