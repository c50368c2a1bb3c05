/*
 * Backs a vehicle-master page whose Ajax methods list, load, save and delete vehicles through one
 * CAPStoresDAL instance. Saving also copies an uploaded registration document from TempPhotos into
 * TransportDocs, under a name built from the vehicle number. Before that, IsInsideFolder checks
 * that both paths stay inside their folders. Write methods return "SE" when there is no UserId in
 * session. Otherwise they return the DAL result, a file-copy error or an exception message as
 * text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using NsCAPDAL;

public partial class VehicleMaster : System.Web.UI.Page
{
    CAPStoresDAL storeDal = new CAPStoresDAL();

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(VehicleMaster));
        if (!IsPostBack)
        {
            HtmlGenericControl mBody = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            // Unlike the route page, the onload hook is added only on the first request.
            mBody.Attributes.Add("onload", "getAllVehicles()");
        }
    }

    [AjaxMethod]
    public DataTable AllVehicles()
    {
        DataTable dt = new DataTable();
        dt = storeDal.GetVehiclesList();
        return dt;
    }

    [AjaxMethod]
    public string SaveVehicle(int vehid, string vehNo, string vehType, int vehCost, string vehModel, string engNo, string chasNo, string mak, int vehCap, string DOP, string purchFrm, string BillNo, string DCNO, string filename)
    {
        if (Session["UserId"] == null) return "SE";
        try
        {
            string res = "";
            // The purchase date text is converted by General.DateConversion before it reaches the
            // DAL.
            string pdt = General.DateConversion(DOP);
            string spath = "", dname = "", dpath = "";
            string srcDir = HttpContext.Current.Server.MapPath("../TempPhotos");
            string dstDir = HttpContext.Current.Server.MapPath("../TransportDocs");
            spath = srcDir + "\\" + filename;
            // The document keeps its uploaded extension. For example, vehicle number "AP 09 X
            // 1234" with file "abc.jpg" gives "RC_AP09X1234.jpg".
            dname = "RC_" + vehNo.Replace(" ", "") + Path.GetExtension(spath);
            dpath = dstDir + "\\" + dname;
            // The check runs before the database write, so a rejected file name leaves the vehicle
            // unsaved.
            if (!IsInsideFolder(spath, srcDir) || !IsInsideFolder(dpath, dstDir))
            {
                return "Invalid file name";
            }

            // The built name dname is stored even when no temp file exists to copy.
            res = storeDal.InsertUpdateVehicle(vehid, vehNo, vehType, vehCost, vehModel, engNo, chasNo, mak, vehCap, pdt, purchFrm, BillNo, DCNO, dname);
            if (res == "")
            {
                try
                {
                    // The copy runs only when the DAL returned "". A missing temp file is skipped
                    // silently, and overwrite=true replaces an earlier document for the same
                    // vehicle number.
                    if (File.Exists(spath))
                    {
                        File.Copy(spath, dpath, true);
                    }
                }
                catch (Exception x)
                {
                    // A copy failure is returned as the message even though the vehicle row was
                    // already saved.
                    res = x.Message;
                }
            }
            return res;
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }

    /// <summary>
    /// The trailing separator makes the check compare whole folder names, so "...\TempPhotos2\x"
    /// does not pass for folder "...\TempPhotos". Case is ignored. Exceptions from GetFullPath are
    /// not caught here and reach SaveVehicle's outer catch.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        string full = Path.GetFullPath(path);
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    [AjaxMethod]
    public DataSet getVehicle(int vehid)
    {
        DataSet ds = new DataSet();
        ds = storeDal.GetVehicleDetails(vehid);
        return ds;
    }
    [AjaxMethod]
    public string DelVehicle(int vehid)
    {
        if (Session["UserId"] == null) return "SE";
        try
        {
            string res = "";
            res = storeDal.DeleteVehicle(vehid);
            return res;
        }
        catch (Exception e)
        { return e.Message; }
    }
}
