/*
 * Tests the vehicle master: saving new and edited vehicles with an uploaded RC document, refusing
 * file names outside the upload folder, listing, reporting and deleting. Handlers are called
 * through a signed-in Site, and results are checked with SQL or the returned data. SaveVehicle and
 * DelVehicle answer an empty string on success. Registration numbers come from Site.Unique so test
 * rows don't collide.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Xunit;

namespace Transport.Tests
{
    public class VehicleTests
    {
        readonly Site site = new Site();

        /// <summary>
        /// Builds SaveVehicle's positional arguments. An id of 0 adds a vehicle and an existing id
        /// edits it. The purchase date is day/month/year, and the last value is the uploaded file
        /// name, or "" for none.
        /// </summary>
        object[] Vehicle(int id, string no, string model, string file)
        {
            return new object[] { id, no, "Bus", 900000, model, "ENG1", "CH1", "Tata", 42, "25/12/2026", "Dealer", "B1", "DC1", file };
        }

        [Fact]
        public void New_vehicle_is_saved_with_its_uploaded_RC_document()
        {
            Assert.Contains("getAllVehicles()", site.Get("VehicleMaster.aspx"));
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("rc")), "file", "rc-test.pdf");
            // Upload.ashx answers with the name under which it kept the file, and that name is
            // handed to SaveVehicle.
            string file = new HttpClient().PostAsync(Site.Url + "Upload.ashx", form).Result.Content.ReadAsStringAsync().Result;
            string no = Site.Unique("KA 01 ");

            Assert.Equal("", site.Text("VehicleMaster", "SaveVehicle", Vehicle(0, no, "Starbus", file)));

            var row = Site.Sql("select * from tblVehicles where RegistrationNumber = @no", "@no", no).Rows[0];
            Assert.Equal("Starbus", row["model"]);
            Assert.Equal(new DateTime(2026, 12, 25), row["purchasedate"]);
            // The stored document is named RC_ plus the registration number with spaces removed,
            // keeping the .pdf extension.
            Assert.True(File.Exists(Path.Combine(Site.Root, "src", "TransportDocs", "RC_" + no.Replace(" ", "") + ".pdf")));
        }

        [Fact]
        public void A_file_name_outside_the_upload_folder_is_refused()
        {
            string no = Site.Unique("KA 02 ");
            // "../Web.config" is refused with a message, and no vehicle row is written.
            Assert.Equal("Invalid file name", site.Text("VehicleMaster", "SaveVehicle", Vehicle(0, no, "X", "../Web.config")));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblVehicles where RegistrationNumber = @no", "@no", no));
        }

        [Fact]
        public void Edited_vehicle_keeps_its_id_and_takes_the_new_values()
        {
            int id = Site.AddVehicle(Site.Unique("KA 03 "));
            Assert.Equal("", site.Text("VehicleMaster", "SaveVehicle", Vehicle(id, "KA 03 EDIT" + id, "Marcopolo", "")));
            var details = site.Call("VehicleMaster", "getVehicle", id)["Table"][0];
            Assert.Equal("KA 03 EDIT" + id, (string)details["registrationnumber"]);
            Assert.Equal("Marcopolo", (string)details["model"]);
            // The purchase date stored as 25 December 2026 comes back formatted day/month/year.
            Assert.Equal("25/12/2026", (string)details["purchasedate"]);
        }

        [Fact]
        public void Vehicles_are_listed_on_the_screen_and_in_the_report()
        {
            string no = Site.Unique("KA 04 ");
            Site.AddVehicle(no, 33);
            Assert.Contains(no, site.Call("VehicleMaster", "AllVehicles").ToString());
            site.Get("rptvehicles.aspx");
            string report = site.Text("Transport_rptvehicles", "VehiclesListReport");
            Assert.Contains("<td align='left' class='cellBorder'>" + no + "</td>", report);
            Assert.Contains("PrintPanel()", report);
        }

        [Fact]
        public void Deleted_vehicle_is_gone()
        {
            int id = Site.AddVehicle(Site.Unique("KA 05 "));
            // A signed-out Site gets "SE" and the vehicle survives; the signed-in delete then
            // returns "" and the row is gone.
            Assert.Equal("SE", new Site(0).Text("VehicleMaster", "DelVehicle", id));
            Assert.Equal("", site.Text("VehicleMaster", "DelVehicle", id));
            Assert.Equal(0L, Site.Scalar("select count(*) from tblVehicles where VehicleId = @id", "@id", id));
        }
    }
}
