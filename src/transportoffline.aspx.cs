/*
 * Imports transport assignments for students from an uploaded Excel sheet in TempPhotos and
 * reports the outcome as an HTML table of message rows. The sheet is read through the Jet OLE DB
 * provider. Each row is then resolved against lookup tables from GetDataToImportTransportStudents:
 * per-student current assignment, routes by number, halts by name, and route–halt pairs. Valid
 * rows collect in dtMain, which goes to ImportTransportStudents in a single call only if the scan
 * finishes. The first failing row stops the scan and nothing is imported. Exceptions are reported
 * as message rows rather than thrown.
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
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using NsCAPDAL;
using System.IO;

public partial class Transport_transportoffline : System.Web.UI.Page
{
    protected FileUpload ctlFile;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_transportoffline));
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string ImportTransportStudents(string fileName, string sheetName)
    {
        StringBuilder strData = new StringBuilder();
        strData.Append("<table style='background-color:White' width='100%'>");
        strData.Append("<tr><td align='left' class='reportHeading2WithBackground'></td></tr>");
        // The file name is resolved under TempPhotos. If it escapes that folder or does not exist,
        // only the heading row and the closing tag are returned.
        string baseDir = HttpContext.Current.Server.MapPath("..//TempPhotos");
        fileName = HttpContext.Current.Server.MapPath("..//TempPhotos//" + fileName);
        if (IsInsideFolder(fileName, baseDir) && System.IO.File.Exists(fileName))
        {
            string strRollNo = string.Empty;
            try
            {
                DataTable dtData = new DataTable();
                // HDR=YES makes the first sheet row the column names used below (rollno, route,
                // halt, CommitedAmount, regdate). IMEX=1 with ImportMixedTypes=Text reads
                // mixed-type columns as text.
                using (OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;data source=" + fileName + ";Extended Properties='Excel 8.0;HDR=YES;ImportMixedTypes=Text;imex=1'"))
                {
                    conn.Open();
                    // Square brackets are stripped so the name cannot close the bracketed
                    // identifier, and "$" addresses the worksheet. For example, "Sheet1" becomes
                    // [Sheet1$].
                    string safeSheetName = (sheetName ?? string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
                    OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + safeSheetName + "$]", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables.Count > 0)
                    {
                        dtData = ds.Tables[0];
                    }
                }
                if (dtData.Rows.Count > 0)
                {
                    CAPStoresDAL capDal = new CAPStoresDAL();
                    DataSet dsHaltsAndAmounts = capDal.GetDataToImportTransportStudents();
                    if (dsHaltsAndAmounts != null && dsHaltsAndAmounts.Tables.Count >= 3)
                    {
                        DataTable dtRoutes = dsHaltsAndAmounts.Tables[0];
                        DataTable dtHalts = dsHaltsAndAmounts.Tables[1];
                        DataTable dtRouteAmounts = dsHaltsAndAmounts.Tables[2];
                        // The fourth table holds each roll number's stored routeid and haltid and
                        // is checked first for every row.
                        DataTable dtFeesAmounts = dsHaltsAndAmounts.Tables[3];

                        DataTable dtMain = new DataTable();
                        dtMain.Columns.Add("RollNumber", typeof(string));
                        dtMain.Columns.Add("HaltID", typeof(int));
                        dtMain.Columns.Add("Date", typeof(DateTime));
                        dtMain.Columns.Add("AmountPayble", typeof(int));
                        dtMain.Columns.Add("AmountPaid", typeof(int));
                        dtMain.Columns.Add("RouteId", typeof(int));
                        // Row numbers in messages start at 2 because sheet row 1 holds the
                        // headers. Blank-roll rows are still counted, so numbers match sheet rows.
                        int count = 2;
                        bool flag = true;
                        foreach (DataRow dr in dtData.Rows)
                        {
                            flag = true;
                            // Rows with a blank roll number are skipped without a message.
                            strRollNo = dr["rollno"].ToString().Trim();
                            if (strRollNo != string.Empty)
                            {
                                int routeId = 0;
                                int haltid = 0;
                                // Single quotes are doubled for the DataTable.Select literal, so a
                                // roll number O'N becomes 'O''N'.
                                DataRow[] foundRows = dtFeesAmounts.Select("rollno='" + dr["rollno"].ToString().Replace("'", "''") + "'");
                                if (foundRows.Length > 0)
                                {
                                    routeId = Convert.ToInt16(foundRows[0]["routeid"]);
                                    haltid = Convert.ToInt16(foundRows[0]["haltid"]);
                                    // Only a -1/-1 pair leads on to the route and halt lookups.
                                    // Any other stored pair adds nothing for this row and produces
                                    // no message.
                                    if (routeId == -1 && haltid == -1)
                                    {
                                        routeId = 0;
                                        haltid = 0;
                                        foundRows = dtRoutes.Select("routeno='" + dr["route"].ToString().Trim().Replace("'", "''") + "'");
                                        if (foundRows.Length > 0)
                                        {
                                            routeId = Convert.ToInt16(foundRows[0]["routeid"]);
                                            // Halts are matched by name across all halts. Whether
                                            // the halt belongs to the route is checked next
                                            // through dtRouteAmounts.
                                            foundRows = dtHalts.Select("haltname='" + dr["halt"].ToString().Trim().Replace("'", "''") + "'");
                                            if (foundRows.Length > 0)
                                            {
                                                // The halt's own amount is the default payable,
                                                // replaced below by a non-blank CommitedAmount from
                                                // the sheet.
                                                double AmountPayble = Convert.ToDouble(foundRows[0]["amount"]);

                                                haltid = Convert.ToInt16(foundRows[0]["haltid"]);
                                                // routeId and haltid are integers, so this filter
                                                // needs no quoting.
                                                foundRows = dtRouteAmounts.Select("routeid=" + routeId + " and haltid=" + haltid);
                                                if (foundRows.Length > 0)
                                                {
                                                    if (dr["CommitedAmount"].ToString() != string.Empty)
                                                    {
                                                        AmountPayble = Convert.ToDouble(dr["CommitedAmount"]);
                                                    }
                                                    // Text that parses as a date is rewritten as
                                                    // dd-MMM-yyyy, other text goes through
                                                    // General.DateConversion, and a blank cell takes the
                                                    // current Indian time.
                                                    string paymentDate = dr["regdate"].ToString().Trim();
                                                    if (paymentDate != string.Empty)
                                                    {
                                                        DateTime dt = new DateTime();
                                                        if (DateTime.TryParse(paymentDate, out dt))
                                                        {
                                                            dt = DateTime.Parse(paymentDate);
                                                            paymentDate = dt.ToString("dd-MMM-yyyy");
                                                        }
                                                        else
                                                        {
                                                            paymentDate = General.DateConversion(paymentDate);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        paymentDate = General.ConvertUTCTimeToIndianTime().ToString("dd-MMM-yyyy"); 
                                                    }
                                                    DataRow drNew = dtMain.NewRow();
                                                    drNew["RollNumber"] = strRollNo;
                                                    drNew["HaltID"] = haltid;
                                                    // The string is converted to the column's DateTime
                                                    // type on assignment. A value that cannot convert
                                                    // throws and is reported by the catch together with
                                                    // this roll number.
                                                    drNew["Date"] = paymentDate;
                                                    drNew["AmountPayble"] = AmountPayble;
                                                    // Imported rows always start with nothing paid.
                                                    drNew["AmountPaid"] = 0;
                                                    drNew["RouteId"] = routeId;
                                                    dtMain.Rows.Add(drNew);
                                                }
                                                else
                                                {
                                                    // Each lookup failure writes one message and breaks
                                                    // out, so later rows are neither checked nor
                                                    // reported.
                                                    strData.Append("<tr><td class='cellBorder' align='left'>Row.Id:" + count + ", Roll.No:" + strRollNo + ", Halt(" + dr["halt"].ToString() + ") is not in Route(" + dr["route"].ToString() + ")</td></tr>");
                                                    flag = false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                strData.Append("<tr><td class='cellBorder' align='left'>Row.Id:" + count + ", Roll.No:" + strRollNo + ", Halt(" + dr["halt"].ToString() + ") doesn't exist</td></tr>");
                                                flag = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            strData.Append("<tr><td class='cellBorder' align='left'>Row.Id:" + count + ", Roll.No:" + strRollNo + ", Route(" + dr["route"].ToString() + ") doesn't exist</td></tr>");
                                            flag = false;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    strData.Append("<tr><td class='cellBorder' align='left'>Row.Id:" + count + ", Roll.No:" + strRollNo + " doesn't exist</td></tr>");
                                    flag = false;
                                    break;
                                }
                            }
                            count = count + 1;
                        }
                        // flag is false only after a break, in which case even rows already
                        // validated in dtMain are discarded.
                        if (flag)
                        {
                            if (dtMain.Rows.Count > 0)
                            {
                                // An empty string from the DAL is taken as success; any other text
                                // is shown as the error.
                                string result = capDal.ImportTransportStudents(dtMain);
                                if (result == string.Empty)
                                {
                                    strData.Append("<tr><td class='cellBorder' align='left'>Transport students data are imported successfully</td></tr>");
                                }
                                else
                                {
                                    strData.Append("<tr><td class='cellBorder' align='left'>Error when import data:" + result + "</td></tr>");
                                }
                            }
                            else
                            {
                                // Reached when every row was blank or already had a stored
                                // assignment.
                                strData.Append("<tr><td class='cellBorder' align='left'>No new data to added</td></tr>");
                            }
                        }
                    }
                    else
                    {
                        strData.Append("<tr><td class='cellBorder' align='left'>Error when getting data !</td></tr>");
                    }
                }
                else
                {
                    strData.Append("<tr><td class='cellBorder' align='left'>No data in excel sheet</td></tr>");
                }
            }
            catch (Exception ex)
            {
                // strRollNo holds the last roll number read, so row-level exceptions name the
                // student. Exceptions before the row scan leave it empty and omit the prefix.
                strData.Append("<tr><td class='cellBorder' align='left'>Error :" + (strRollNo != string.Empty ? "(Roll.No: " + strRollNo + "):" : string.Empty) + ex.Message + "</td></tr>");
            }
        }
        strData.Append("</table>");
        return strData.ToString();
    }

    /// <summary>
    /// Same containment test as the vehicle page, but any exception from GetFullPath, such as for
    /// illegal path characters, yields false so the import is simply skipped.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        try
        {
            string full = Path.GetFullPath(path);
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            return false;
        }
    }
}
