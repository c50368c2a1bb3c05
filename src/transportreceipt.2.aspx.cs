using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Web.Services;
using System.Data.SqlClient;
using CERP;

public partial class transportreceipt : System.Web.UI.Page
{
}
