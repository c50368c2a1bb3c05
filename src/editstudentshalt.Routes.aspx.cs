/*
 * Serves two Ajax calls that read transport data through CAPStoresDAL and return it in a form
 * client script can use directly: an HTML table of students for one routine, and a list of routes
 * packed as delimited strings. Each call builds its own data-access object, so nothing carries
 * over between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using CAPAttendance;
using NsCAPDAL;
using System.Collections;

public partial class Transport_editstudentshalt : System.Web.UI.Page
{
    protected CAPStoresDAL objStore;
    [Ajax.AjaxMethod]
    public string GetRouteStudents(int routineId)
    {
        StringBuilder sb = new StringBuilder();
        objStore = new CAPStoresDAL();

        DataTable dtStudents = objStore.GetSudentHaltDetails(routineId,1);
        sb.Append("<table width='75%' class='popupTable' cellspacing='0' id='tblRouteStudents'>");
        foreach (DataRow dr in dtStudents.Rows)
            sb.Append("<tr align='left'><td>" + Encode(dr["RollNo"].ToString()) + "</td><td>" + Encode(dr["StudentName"].ToString()) + "</td><td>" + Encode(dr["Halt"].ToString()) + "</td></tr>");
        sb.Append("</table>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public ArrayList GetRoutes() {

        objStore = new CAPStoresDAL();
        DataTable dt = objStore.GetRoutesList();
        ArrayList arrList = new ArrayList();
       
        foreach (DataRow dr in dt.Rows) {
            // Fields are joined in the fixed order RouteId|RouteNo|EventStatus, e.g. "3|R12|1", so
            // callers split on the pipe and read by position.
            arrList.Add(dr["RouteId"] + "|" + dr["RouteNo"] + "|" + dr["EventStatus"]);
        }
        return arrList;
    }
}
