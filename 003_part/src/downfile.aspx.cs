using System;
using System.Web.UI;

// Sends the uploaded file named by fp (a site path under an upload folder) as a download.
public class downfile : System.Web.UI.Page
{
    SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        string fp = Request.QueryString["fp"] ?? "";
        if (fp.IndexOf("..") == -1 && (fp.StartsWith("/temp/files/") || fp.StartsWith("/public/") || fp.StartsWith("/source/")) && System_object.fileExits(Server.MapPath(fp)))
        {
            System_object.DownLoadFile(Server.MapPath(fp), System.IO.Path.GetFileName(fp));
        }
        Response.Redirect("message.aspx?action=fileerr");
    }
}
