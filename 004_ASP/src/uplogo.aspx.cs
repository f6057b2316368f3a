/*
 * Lets a logged-in admin replace the site logo. The first uploaded file is saved over
 * images/logo.gif when it is a .gif under 80000 bytes, and the page then redirects to itself.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
 
/// <summary>
/// admin_logo 的摘要说明
/// </summary>
public partial class admin_uplogo : System.Web.UI.Page
{
    private SysClass System_object = new SysClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) { Response.Redirect("login.aspx"); }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Size limit in bytes; a file must be strictly smaller to be saved.
        int maxfs = 80000;
        string SAVE_PATH = "/images/";
        System.Web.HttpFileCollection uploadFiles = System.Web.HttpContext.Current.Request.Files;
        try
        {
            for (int loop1 = 0; loop1 < uploadFiles.Count; loop1++)
            {
                System.Web.HttpPostedFile postedFile = uploadFiles[loop1];
                string fileName = System.IO.Path.GetFileName(postedFile.FileName);

                string extname; int filesize = postedFile.ContentLength;
                // The client's file name supplies only the extension; every saved file is named
                // logo.gif. A 50000-byte Banner.GIF is saved, while a 90000-byte one or a PNG is
                // skipped without notice.
                extname = System.IO.Path.GetExtension(fileName); fileName = "logo.gif";
                if (loop1 == 0 && filesize < maxfs && extname.ToLower() == ".gif")
                {
                    postedFile.SaveAs(System.Web.HttpContext.Current.Request.MapPath(SAVE_PATH) + fileName);
                }
            }
        }
        catch (System.Exception) { }
        // Exceptions from the save are caught above, so the half-second wait and the redirect to
        // uplogo.aspx happen whether or not a file was stored.
        System.Threading.Thread.Sleep(500); Response.Redirect("uplogo.aspx");
    }
    #region checkedUlogin 检测用户是否登陆（check whether the user is land and authenticated)
    /// <summary>
    /// Returns true when the admin session entry converts to a non-empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool flag = false;
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            flag = false;
        }
        else
        {
            flag = true;
        }
        return flag;
    }
    #endregion
}
