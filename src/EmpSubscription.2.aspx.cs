using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;

public partial class Transport_EmpSubscription : System.Web.UI.Page
{
    CAPStoresDAL storDal = new CAPStoresDAL();
    protected HiddenField hdnType;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Transport_EmpSubscription));
        if (!IsPostBack && Request.QueryString["type"] != null)
        {
            Utility.RegisterTypeForAjax(typeof(Transport_EmpSubscription));
            hdnType.Value = Request.QueryString["type"];
        }
    }
}
