using System;

/// <summary>
/// The transport pages' master: loads the script libraries and the stylesheet, sets the
/// permission flags and shows the menu. Pages find the body as "MasterBody" to give it an onload.
/// </summary>
public partial class CAPMaster : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
