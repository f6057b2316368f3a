/*
 * Loads one article into an edit form and saves the edited form back to Lt_article_data. On the
 * first GET, Page_Load fills the category list as a two-level tree, reads the article row into the
 * controls, and puts the article id and an image id into hidden fields. Button1_Click reads those
 * hidden fields back on postback, because instance fields such as articleid are not kept between
 * requests. Saving may store up to two uploaded images and delete the files they replace. It then
 * runs the update, marks the uploads for the image id as confirmed and may regenerate a static
 * HTML copy of the article.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

public partial class admin_article_modify : System.Web.UI.Page
{
    /// <summary>
    /// Conn_class supplies the connection string for every SqlConnection here, and System_object
    /// supplies page text and input conversions.
    /// </summary>
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    /// <summary>
    /// Label and message text loaded from the page's XML config in Page_Load; both handlers index
    /// into it up to entry 16, so it must be loaded before use.
    /// </summary>
    public string[] pageWords;
    public SqlConnection Conn = null;
    public SqlConnection Conn_ = null;
    public SqlCommand Lt_SqlCommand = null;
    public SqlCommand Lt_SqlCommand_ = null;
    /// <summary>
    /// One reader per connection: the outer category loop keeps sql数据读取Reader open on Conn while
    /// the child query uses sql数据读取Reader_ on the separate Conn_.
    /// </summary>
    public SqlDataReader sql数据读取Reader = null;
    public SqlDataReader sql数据读取Reader_ = null;

    /// <summary>
    /// Image id sent to the client in HiddenField1 and read back on save; it ties the article to
    /// its rows in Lt_upload_image.
    /// </summary>
    public string imageid;
    public string articleid;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request here, so nothing below runs without a non-empty login
        // session value.
        if (!checkedUlogin())
            Response.Redirect("login.aspx");


        Server.ScriptTimeout = 18000;

        pageWords = System_object.PageWords(18, "article_modify.aspx", Server.MapPath("~/admin/xml/article_modify.xml"));
        // A null result means the text config could not be loaded, and the page leaves before any
        // pageWords index is read.
        if (pageWords == null) { Response.Redirect("message.aspx?err=pagecfg"); }

        if (!this.Page.IsPostBack)
        {
            // Without a non-empty id there is nothing to edit, so the else branch sends the user
            // to article_upload.aspx.
            if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
            {
                articleid = System_object.Check_Integer(Request.QueryString["id"].ToString());

                // Kept in a hidden field so Button1_Click can recover the id on postback.
                articleid_.Value = articleid;

                //classname
                classid.Items.Clear();
                // An entry with value "0" goes ahead of the real categories, which are all queried
                // with classid<>0.
                classid.Items.Add(new ListItem(pageWords[13], "0"));

                //第一列栏目
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_article_class where classid<>0 and parentid=0 order by class_order asc", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Top-level categories have parentid 0, and each is followed at once by its own
                // children prefixed with "-", so a parent with two children yields "Parent",
                // "-ChildA", "-ChildB" in class_order order.
                if (sql数据读取Reader.HasRows)
                {
                    while (sql数据读取Reader.Read())
                    {
                       
                        classid.Items.Add(new ListItem(sql数据读取Reader["class_name"].ToString().Trim(), sql数据读取Reader["classid"].ToString().Trim()));
                        
                        //第二列栏目
                        Conn_ = new SqlConnection(Conn_class.Return_Conn());
                        Conn_.Open();
                        Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_class where classid<>0 and parentid=" + sql数据读取Reader["classid"].ToString().Trim() + " order by class_order asc", Conn_);
                        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                        while (sql数据读取Reader_.Read())
                        {
                            classid.Items.Add(new ListItem("-" + sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));
                        }
                        sql数据读取Reader_.Close();
                        Lt_SqlCommand_.Dispose();
                        Conn_.Close(); Conn_ = null;

                    }
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close(); Conn = null;

                //内容
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_article_data where articleid=" + articleid + "", Conn_);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                // If no row has this articleid, the form stays empty and HiddenField1 is not set.
                if (sql数据读取Reader_.Read())
                {
                    // When no list item has the stored classid, FindByValue returns null, IndexOf
                    // gives -1 and no item is selected.
                    classid.SelectedIndex = classid.Items.IndexOf(classid.Items.FindByValue(sql数据读取Reader_["classid"].ToString()));
                    article_title.Text = sql数据读取Reader_["article_title"].ToString().Trim();
                    page_title.Text = sql数据读取Reader_["page_title"].ToString().Trim();
                    page_keywords.Text = sql数据读取Reader_["page_keywords"].ToString().Trim();
                    page_description.Text = sql数据读取Reader_["page_description"].ToString().Trim();
                    article_url.Text = sql数据读取Reader_["article_url"].ToString().Trim();
                    article_from.Text = sql数据读取Reader_["article_from"].ToString().Trim();

                    // Content is saved HTML-encoded by Button1_Click, so it is decoded here for
                    // the editor; the two steps must stay paired.
                    Lt_content.Value = System.Web.HttpContext.Current.Server.HtmlDecode(sql数据读取Reader_["article_content"].ToString().Trim());

                    // The current image paths go into hidden fields so the save can keep them, or
                    // delete them when a new upload replaces them.
                    article_image1_.Value = sql数据读取Reader_["article_image1"].ToString().Trim();
                    article_image2_.Value = sql数据读取Reader_["article_image2"].ToString().Trim();
                    imageid = sql数据读取Reader_["imageid"].ToString().Trim();
                    // An imageid of "0" is replaced with the value that getProceduredValue returns
                    // from max_imageID, and that value is saved with the article.
                    if (imageid == "0")
                    {
                        imageid = Conn_class.getProceduredValue("max_imageID", "@getID", SqlDbType.BigInt);
                    }
                    HiddenField1.Value = imageid;

                    // image_title holds "1" or "0"; Button1_Click writes it back from the same
                    // checkbox.
                    if (sql数据读取Reader_["image_title"].ToString().Trim() == "1")
                    {
                        CheckBox1.Checked = true;
                    }
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close(); Conn_ = null;
            }
            else
            {
                Response.Redirect("article_upload.aspx");
            }
        }//page load end

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // The ids come from the hidden fields rather than instance fields, because those are reset
        // on each request.
        string articleid_po = System_object.Check_Integer(articleid_.Value);
        string classid_po = System_object.Check_Integer(classid.Text);
        string article_title_po = System_object.我要替换字符串内容(article_title.Text);
        string page_title_po = System_object.我要替换字符串内容(page_title.Text);
        string page_keywords_po = System_object.我要替换字符串内容(page_keywords.Text);
        string page_description_po = System_object.我要替换字符串内容(page_description.Text);
        string article_url_po = System_object.我要替换字符串内容(article_url.Text);
        string article_from_po = System_object.我要替换字符串内容(article_from.Text); ;
        // Content goes through 我要替换字符串内容 first and is then HTML-encoded, the reverse of the decode
        // in Page_Load.
        string article_content_po = System.Web.HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Lt_content.Value));

        string article_image1_po = article_image1_.Value;
        string article_image2_po = article_image2_.Value;
        imageid = System_object.Check_Integer(HiddenField1.Value);

        string image_title_po = "0";
        if (CheckBox1.Checked)
            image_title_po = "1";

        /*上传缩图*/
        string save_sub_path = "";
        string save_t = "/public/images";
        // The folder comes from the current second modulo 10, so uploads spread over
        // /public/images0/ to /public/images9/; at second 37, po becomes "/public/images7/".
        save_sub_path = (DateTime.Now.Second % 10).ToString();

        string po = save_t + save_sub_path + "/";

        string image_title_po0 = "";
        string image_title_po1 = "";

        // Size limit in bytes; a file of 1000000 bytes or more is skipped without any message.
        int MaxSize = 1000000;//1M

        HttpFileCollection files = System.Web.HttpContext.Current.Request.Files;
        try
        {
            for (int i = 0; i < files.Count; i++)
            {
                HttpPostedFile file = files[i];
                string filename = Path.GetFileName(file.FileName);
                int filesize = file.ContentLength;

                string fileEx = System.IO.Path.GetExtension(filename);
                // Removing ':', '-' and ' ' turns the timestamp into yyyyMMddHHmmss. The first
                // image is saved as that string plus "0" plus its extension, such as
                // yyyyMMddHHmmss0.jpg, and the second uses "1".
                string save_filename = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                save_filename = save_filename.Replace(":", "");
                save_filename = save_filename.Replace("-", "");
                save_filename = save_filename.Replace(" ", "");

                // Only the first two posted files are handled: index 0 feeds article_image1 and
                // index 1 feeds article_image2. Later files are ignored, and a file failing the
                // size or .gif/.jpg check leaves the old image in place.
                if (i == 0)
                {
                    if ((filesize < MaxSize))
                    {
                        if (fileEx.ToLower() == ".gif" || fileEx.ToLower() == ".jpg")
                        {
                            filename = save_filename + "0" + fileEx;
                            file.SaveAs(System.Web.HttpContext.Current.Request.MapPath(po) + filename);
                            if (filename.Trim().IndexOf(".") != -1)
                            {
                                image_title_po0 = filename;
                            }
                        }
                    }
                }//if end
                if (i == 1)
                {
                    if ((filesize < MaxSize))
                    {
                        if (fileEx.ToLower() == ".gif" || fileEx.ToLower() == ".jpg")
                        {
                            filename = save_filename + "1" + fileEx;
                            file.SaveAs(System.Web.HttpContext.Current.Request.MapPath(po) + filename);
                            if (filename.Trim().IndexOf(".") != -1)
                            {
                                image_title_po1 = filename;
                            }
                        }
                    }
                }//if end
            }//for end
        }
        catch (System.Exception)
        {
            // An upload error only writes an alert and the update still runs. A file whose SaveAs
            // failed leaves its image field unchanged, because its name is set only after saving.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[14] + "  ');</script>");
        }

        // A new first image replaces the old path, and the old file is deleted only when
        // IsUnderImageFolder places it inside the site's public folder.
        if (image_title_po0.Trim().IndexOf(".") != -1)
        {
            if (IsUnderImageFolder(article_image1_po))
                System_object.DeleteFile(Server.MapPath("~/") + article_image1_po);

            article_image1_po = po + image_title_po0;
        }
        if (image_title_po1.Trim().IndexOf(".") != -1)
        {
            if (IsUnderImageFolder(article_image2_po))
                System_object.DeleteFile(Server.MapPath("~/") + article_image2_po);

            article_image2_po = po + image_title_po1;
        }


        string sql = null;
        // The image paths go in as parameters, with null sent as an empty string; the other values
        // are built into the text after the conversions above.
        sql = "update Lt_article_data set classid='" + classid_po + "',article_title='" + article_title_po + "',image_title=" + image_title_po + ",page_title='" + page_title_po + "',";
        sql = sql + "page_keywords='" + page_keywords_po + "',page_description='" + page_description_po + "',article_url='" + article_url_po + "',";
        sql = sql + "article_from='" + article_from_po + "',article_content='" + article_content_po + "',article_image1=@article_image1,";
        sql = sql + "article_image2=@article_image2,imageid=" + imageid + " where articleid=" + articleid_po + "";

        bool updated;
        using (SqlConnection updateConn = new SqlConnection(Conn_class.Return_Conn()))
        using (SqlCommand updateCmd = new SqlCommand(sql, updateConn))
        {
            updateCmd.Parameters.AddWithValue("@article_image1", article_image1_po ?? "");
            updateCmd.Parameters.AddWithValue("@article_image2", article_image2_po ?? "");
            // Only a SqlException counts as a failed update; any other exception leaves this
            // method.
            try
            {
                updateConn.Open();
                updateCmd.ExecuteNonQuery();
                updated = true;
            }
            catch (SqlException)
            {
                updated = false;
            }
        }

        if (updated)
        {
            // The Lt_upload_image rows for this image id are marked confirmed only after the
            // article update succeeded.
            System_object.执行sql语句("update Lt_upload_image set confirmid=1 where imageid=" + imageid + "");

            //生成HTML
            if (Conn_class.getColum_value("select html from Lt_sys_config") == "0")
            {
                System.Threading.Thread.Sleep(500);//0.5秒后生成文件
                string article_web_site = "http://" + Request.ServerVariables["SERVER_NAME"];
                string article_url_l_l = "/publish/article.aspx?id=" + articleid_po + "";
                string article_url_phy = Server.MapPath("~/html/") + "article_" + articleid_po + ".html";
                System_object.MakeHtmlFile(article_web_site + article_url_l_l, article_url_phy);
            }

            ShowLabel.Text = "<font color=\"#0000ff\">" + pageWords[15] + "</font>";
        }
        else
        {
            ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[16] + "</font>";
        }
    }

    /// <summary>
    /// Returns true only when the relative path, appended to the site root and normalised by
    /// GetFullPath, lies inside the root's public folder. The trailing separator keeps a sibling
    /// such as publicfiles from matching, ".." segments are resolved before the comparison, and any
    /// path error returns false, so nothing is deleted.
    /// </summary>
    private bool IsUnderImageFolder(string relPath)
    {
        try
        {
            string root = Path.GetFullPath(Path.Combine(Server.MapPath("~/"), "public") + Path.DirectorySeparatorChar);
            string full = Path.GetFullPath(Server.MapPath("~/") + relPath);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true only when the admin login session value converts to a non-empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool of;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
            of = false;
        else
            of = true;
        return of;
    }
}
