/*
 * Page class for the insurance renewal report that creates one cSqlDB instance with each page
 * object.
 */
using CERP;
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Transport_InsuranceRenewalReport : System.Web.UI.Page
{

    cSqlDB _Conn = new cSqlDB();
}
