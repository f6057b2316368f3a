/*
 * Edits one existing photo record. The first load fills the classid dropdown from Lt_photo_type
 * and then loads the row named by ?id into the form. The row id goes into Hiddenid, the stored
 * image paths into photo_image1_ and photo_image2_, and the image-set id into HiddenField1. These
 * hidden fields carry that state to Button1_Click, because the page's own fields are rebuilt empty
 * on postback. On save, up to two new .gif or .jpg uploads go into one of ten /public/imagesN/
 * folders and the replaced files are deleted. The row is then updated, and on success matching
 * Lt_upphoto_image rows are confirmed and the static page may be rebuilt.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_photo_modify : System.Web.UI.Page
{
    public string[] pageWords;
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlConnection Conn_;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand_;

    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader_;

    /// <summary>
    /// Set while loading and again from HiddenField1 on save. Its value is lost between requests
    /// unless the hidden field holds it.
    /// </summary>
    public string imageid;
    public string photoid;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false) Response.Redirect("login.aspx");
        // The long script timeout leaves room for uploads and the page regeneration that follows a
        // save.
        Server.ScriptTimeout = 18000;

        // The words come from the photo_upload page's XML file. Indexes 13 to 16 are used here for
        // the dropdown's first entry and the upload and save messages.
        pageWords = System_object.PageWords(17, "photo_upload.aspx", Server.MapPath("~/admin/xml/photo_upload.xml"));
        if (pageWords == null) Response.Redirect("message.aspx?err=pagecfg");
        if (!IsPostBack)
        {
            //加载类别
            this.classid.Items.Clear();
            // The first entry has value "0". If the stored classid matches no item, FindByValue
            // gives null and IndexOf gives -1, so the list falls back to this first entry.
            this.classid.Items.Add(new ListItem(pageWords[13], "0"));
            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn()); Conn_.Open(); Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_photo_type order by photo_typeorder asc", Conn_); sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                this.classid.Items.Add(new ListItem(sql数据读取Reader_["photo_type"].ToString().Trim(), sql数据读取Reader_["ptypeid"].ToString().Trim()));
            }
            sql数据读取Reader_.Close(); Lt_SqlCommand_.Dispose(); Conn_.Close(); Conn_ = null;

            //加载编辑图片
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                // The id from the query string passes through Check_Integer before use. It is kept
                // in Hiddenid so the postback knows which row to update.
                photoid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Hiddenid.Value = photoid;
                Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn()); Conn_.Open(); Lt_SqlCommand_ = new System.Data.SqlClient.SqlCommand("select * from Lt_photo_data where photoid=" + photoid + "", Conn_); sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                // If no row matches, every field stays empty and HiddenField1 is not set.
                if (sql数据读取Reader_.Read())
                {
                    classid.SelectedIndex = classid.Items.IndexOf(classid.Items.FindByValue(sql数据读取Reader_["classid"].ToString()));
                    photo_title.Text = sql数据读取Reader_["photo_title"].ToString().Trim();
                    page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
                    page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
                    page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
                    photo_url.Text = sql数据读取Reader_["photo_url"].ToString().Trim();
                    photo_from.Text = sql数据读取Reader_["photo_from"].ToString().Trim();

                    Lt_content.Value = sql数据读取Reader_["photo_content"].ToString().Trim();
                    // These hidden fields keep the current stored image paths. A save either keeps
                    // them or deletes the files they point to.
                    photo_image1_.Value = sql数据读取Reader_["photo_image1"].ToString().Trim();
                    photo_image2_.Value = sql数据读取Reader_["photo_image2"].ToString().Trim();
                    imageid = sql数据读取Reader_["imageid"].ToString().Trim();
                    //生成一个图片图集的唯序ID
                    if (imageid == "0")
                    {
                        imageid = Conn_class.getProceduredValue("max_imageID", "@getID", System.Data.SqlDbType.BigInt);
                    }
                    this.HiddenField1.Value = imageid;
                }
                sql数据读取Reader_.Close(); Lt_SqlCommand_.Dispose(); Conn_.Close(); Conn_ = null;
            }

        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // The row id and the class come back from the hidden field and the dropdown, because the
        // page's fields start empty on postback.
        string Hiddenid_ = System_object.Check_Integer(Hiddenid.Value);
        string classid_ = System_object.Check_Integer(classid.Text);

        string photo_title_ = System_object.我要替换字符串内容(photo_title.Text);
        string page_title_ = System_object.我要替换字符串内容(page_title.Text);
        string page_keywords_ = System_object.我要替换字符串内容(page_keywords.Text);
        string page_description_ = System_object.我要替换字符串内容(page_description.Text);
        string photo_url_ = System_object.我要替换字符串内容(photo_url.Text);
        string photo_from_ = System_object.我要替换字符串内容(photo_from.Text);

        string photo_content_ = System_object.我要替换字符串内容(Lt_content.Value);
        // These are the image paths stored before this save. They are kept unless a new upload
        // replaces them.
        string photo_image1_1 = photo_image1_.Value;
        string photo_image2_2 = photo_image2_.Value;

        string photo_image1_name = "";
        string photo_image2_name = "";

        string photo_image1_name_ = "";
        string photo_image2_name_ = "";

        // Size limit in bytes. A file of 1,000,000 bytes or more is skipped without any message.
        int myFileSize0 = 1000000;

        //=================================================上传==========
        string sub_path = null;
        // The current second modulo 10 picks the folder. Example: second 47 gives
        // /public/images7/. The folder must already exist, otherwise SaveAs throws and the catch
        // block runs.
        sub_path = (System.DateTime.Now.Second % 10).ToString();
        sub_path = "/public/images" + sub_path + "/";

        System.Web.HttpFileCollection uploadFiles = System.Web.HttpContext.Current.Request.Files;
        try
        {
            // Only positions 0 and 1 of Request.Files are used. Position 0 becomes image1 and
            // position 1 becomes image2; later files are ignored.
            for (int i0 = 0; i0 < uploadFiles.Count; i0++)
            {
                System.Web.HttpPostedFile postedFile = uploadFiles[i0];
                string fileName = System.IO.Path.GetFileName(postedFile.FileName); //获得文件名
                int fileSize = postedFile.ContentLength; //获得文件大小
                //获得文件扩展名
                string fileExtension; fileExtension = System.IO.Path.GetExtension(fileName);
                string SaveTime;
                // After the separators are removed the stamp is yyyyMMddHHmmss. The suffix 0 or 1
                // keeps the two files saved in the same second apart.
                SaveTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                SaveTime = SaveTime.Replace(":", "");
                SaveTime = SaveTime.Replace("-", "");
                SaveTime = SaveTime.Replace(" ", "");
                if (i0 == 0 && fileSize < myFileSize0)
                {
                    // The extension is compared in lower case, so .JPG is accepted while .jpeg or
                    // .png are not.
                    if (fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg")
                    {
                        fileName = SaveTime + "0" + fileExtension;
                        postedFile.SaveAs(System.Web.HttpContext.Current.Request.MapPath(sub_path) + fileName);
                        if (fileName.Trim().IndexOf(".") != -1)
                        {
                            photo_image1_name = fileName;
                        }
                    }
                }
                if (i0 == 1 && fileSize < myFileSize0)
                {
                    if (fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg")
                    {
                        fileName = SaveTime + "1" + fileExtension;
                        postedFile.SaveAs(System.Web.HttpContext.Current.Request.MapPath(sub_path) + fileName);
                        if (fileName.Trim().IndexOf(".") != -1)
                        {
                            photo_image2_name = fileName;
                        }
                    }
                }

            }
        }
        catch (Exception ex)
        {
            // An exception stops the loop, but any file name already set is still used, and the
            // update below runs anyway.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[14] + "  ');</script>");
        }

        // After a new image1 is saved, the stored path becomes sub_path plus the new name. The old
        // file is deleted only when MapPathUnderRoot returns a path; otherwise the old path is
        // kept unchanged.
        if (photo_image1_name.Trim().IndexOf(".") != -1)
        {
            photo_image1_name_ = sub_path + photo_image1_name;
            string photo_image1_path = MapPathUnderRoot(photo_image1_1);
            if (photo_image1_path != null)
            {
                System_object.DeleteFile(photo_image1_path);
            }

        }
        else
        {
            photo_image1_name_ = photo_image1_1;
        }
        // Same rule for the second image: a new upload replaces and deletes the old file, and no
        // upload keeps the previous path.
        if (photo_image2_name.Trim().IndexOf(".") != -1)
        {
            photo_image2_name_ = sub_path + photo_image2_name;
            string photo_image2_path = MapPathUnderRoot(photo_image2_2);
            if (photo_image2_path != null)
            {
                System_object.DeleteFile(photo_image2_path);
            }

        }
        else
        {
            photo_image2_name_ = photo_image2_2;
        }
        // The image-set id comes from HiddenField1, which holds either the stored value or the one
        // issued by max_imageID while loading.
        imageid = System_object.Check_Integer(HiddenField1.Value);
        string sql = null;
        sql = "update Lt_photo_data set classid='" + classid_ + "',photo_title='" + photo_title_ + "',page_title='" + page_title_ + "',";
        sql = sql + "page_keywords='" + page_keywords_ + "',page_description='" + page_description_ + "',photo_url='" + photo_url_ + "',";
        sql = sql + "photo_from='" + photo_from_ + "',photo_content='" + photo_content_ + "',photo_image1='" + photo_image1_name_.Replace("'", "''") + "',";
        sql = sql + "photo_image2='" + photo_image2_name_.Replace("'", "''") + "',imageid=" + imageid + " where photoid=" + Hiddenid_ + "";
        // A true result from Conn_class.执行sql语句 counts as a successful save and drives the
        // follow-up steps and the blue message.
        if (Conn_class.执行sql语句(sql) == true)
        {
            // Upload rows that share this imageid are marked confirmid=1, tying them to the saved
            // photo.
            System_object.执行sql语句("update Lt_upphoto_image set confirmid=1 where imageid=" + imageid + "");
            //写入成功这里开始生成静态页面
            if (Conn_class.getColum_value("select html from Lt_sys_config") == "0")
            {
                System.Threading.Thread.Sleep(500);
                string urlaaa = "http://" + Request.ServerVariables["SERVER_NAME"];
                string url2bbb = "/publish/photo.aspx?id=" + Hiddenid_ + "";
                string temphtmlpathzzz = Server.MapPath("~/html/") + "photo_" + Hiddenid_ + ".html";
                // Rebuilds html/photo_<id>.html from the publish page after a half-second pause,
                // so the fetched page reflects the row just updated.
                System_object.MakeHtmlFile(urlaaa + url2bbb, temphtmlpathzzz);
            }
            ShowLabel.Text = "<font color=\"#0000ff\">" + pageWords[15] + "</font>";
        }
        else
        {
            ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[16] + "</font>";
        }
    }
    /// <summary>
    /// Joins relativePath to the mapped site root and normalises it with GetFullPath, which
    /// resolves segments such as "..". It returns the joined path only if the result stays under
    /// the root. Example: "/public/images3/a.jpg" stays inside and is returned, while "/../x.jpg"
    /// resolves above the root and gives null. Any exception also gives null.
    /// </summary>
    private string MapPathUnderRoot(string relativePath)
    {
        try
        {
            string root = System.IO.Path.GetFullPath(Server.MapPath("~/"));
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                root += System.IO.Path.DirectorySeparatorChar;
            }
            string fullPath = System.IO.Path.GetFullPath(Server.MapPath("~/") + relativePath);
            // The second test accepts a path equal to the root but missing its trailing separator.
            if (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) || (fullPath + System.IO.Path.DirectorySeparatorChar).Equals(root, StringComparison.OrdinalIgnoreCase))
            {
                return Server.MapPath("~/") + relativePath;
            }
        }
        catch (Exception)
        {
        }
        return null;
    }
    /// <summary>
    /// True only when the session entry Adm_EvvobexLoginID is non-empty. A missing entry converts
    /// to an empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool ex = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            ex = false;
        }
        else
        {
            ex = true;
        }
        return (ex);
    }
}
