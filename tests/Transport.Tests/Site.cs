using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Transport.Tests
{
    /// <summary>
    /// Reaches the running site as a signed-in user does (pages and their Ajax calls, as the page
    /// script makes them) and the database the site uses (the connection string of src/Web.config).
    /// </summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("TRANSPORT_URL") ?? "http://127.0.0.1:8080/";
        public static readonly string Root = FindRoot();
        readonly HttpClient client;

        static Site()
        {
            XDocument config = XDocument.Load(Path.Combine(Root, "src", "Web.config"));
            NsCAPDAL.Db.ConnectionString = config.Descendants("add").First(e => (string)e.Attribute("name") == "transport").Attribute("connectionString").Value;
        }

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Transport.csproj")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>A browser session signed in through the sign-in page as the given user (there is no user 0: new Site(0) is a visitor who has not signed in).</summary>
        public Site(int userId = 1)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Url) };
            Get("Login.aspx?userid=" + userId);
        }

        public HttpResponseMessage Response(string page)
        {
            return client.GetAsync(page).Result;
        }

        /// <summary>Opens a page and returns its HTML, failing unless it renders.</summary>
        public string Get(string page)
        {
            HttpResponseMessage response = Response(page);
            string html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, page + ": " + html);
            return html;
        }

        /// <summary>Calls a page's Ajax method as Ajax.Mtd.Name(...) does and returns its value.</summary>
        public JToken Call(string type, string method, params object[] args)
        {
            StringContent body = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json");
            HttpResponseMessage response = client.PostAsync("ajax/" + type + ".ashx?m=" + method, body).Result;
            JObject result = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            Assert.True(result["error"].Type == JTokenType.Null, method + ": " + result["error"]);
            return result["value"];
        }

        public string Text(string type, string method, params object[] args)
        {
            return (string)Call(type, method, args);
        }

        public static DataTable Sql(string sql, params object[] nameValues)
        {
            return NsCAPDAL.Db.Table(sql, nameValues);
        }

        public static object Scalar(string sql, params object[] nameValues)
        {
            return NsCAPDAL.Db.Scalar(sql, nameValues);
        }

        /// <summary>Adds a vehicle straight into the database for a test's own setup; returns its id.</summary>
        public static int AddVehicle(string regNo, int capacity = 40)
        {
            return Convert.ToInt32(Scalar("insert into tblVehicles (RegistrationNumber, VehicleType, Model, Capacity) values (@no, 'Bus', 'Model', @cap) returning VehicleId", "@no", regNo, "@cap", capacity));
        }

        /// <summary>A text no other test uses, so tests can share one database.</summary>
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
        }
    }
}
