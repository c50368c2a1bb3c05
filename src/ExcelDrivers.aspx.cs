using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

/// <summary>Sends the drivers list as an Excel download (an HTML table that Excel opens).</summary>
public partial class ExcelDrivers : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Send(Response, new CAPStoresDAL().GetDriversList(), "Drivers.xls",
            "DriverCode", "DriverName", "MobileNo", "DOB", "DOJ", "LicenceNo", "ValidDate", "Experience", "CorrespondAddress");
    }

    /// <summary>Writes the named columns of the table as an attachment with the Excel content type.</summary>
    public static void Send(HttpResponse response, DataTable dt, string fileName, params string[] columns)
    {
        StringBuilder sb = new StringBuilder("<table border='1'><tr>");
        foreach (string c in columns) sb.Append("<th>" + c + "</th>");
        sb.Append("</tr>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<tr>");
            foreach (string c in columns) sb.Append("<td>" + HttpUtility.HtmlEncode(dr[c].ToString()) + "</td>");
            sb.Append("</tr>");
        }
        response.Clear();
        response.ContentType = "application/vnd.ms-excel";
        response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
        response.Write(sb.Append("</table>").ToString());
        response.End();
    }
}
