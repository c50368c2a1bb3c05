using System;
using System.IO;
using System.Web;

/// <summary>
/// Saves a posted file into ~/TempPhotos and answers its name; the vehicle screen and the
/// Excel import then read it from there.
/// </summary>
public class UploadHandler : IHttpHandler
{
    public bool IsReusable { get { return false; } }

    public void ProcessRequest(HttpContext context)
    {
        HttpPostedFile file = context.Request.Files[0];
        string name = Path.GetFileName(file.FileName);
        string dir = context.Server.MapPath("~/TempPhotos");
        Directory.CreateDirectory(dir);
        file.SaveAs(Path.Combine(dir, name));
        context.Response.ContentType = "text/plain";
        context.Response.Write(name);
    }
}
