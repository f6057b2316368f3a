/*
 * Runs an admin page that lists, edits, adds and deletes catalog records in Lt_catalog, together
 * with their image files and their per-catalog column definitions. Page_Load checks the login
 * session and loads the localized word array. On first load it renders the list and, with a
 * cd/action query string, fills the edit form (mdy) or deletes the catalog (del). DordatoAction
 * handles the form submit: it saves uploaded images, reconciles the gallery list against the old
 * one, validates the input, and then inserts a catalog (creating its columns through createColum
 * first) or updates one. The Conn, command and reader fields are shared; each method opens its own
 * connection and sets Conn to null when it is done.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_webcatalog : System.Web.UI.Page
{
    /// <summary>
    /// Localized text loaded on every request. The code uses index 10 for the oversize alert, 11
    /// for the upload alert, 12 for success, 13 for failure, 14–27 for column captions and 28–32
    /// for list headings and link texts.
    /// </summary>
    public string[] pageWords;

    /// <summary>
    /// Used in turn by Page_Load, createColum, del_ProductDedails and showwebcatalog; each of them
    /// opens and discards its own connection.
    /// </summary>
    public SqlConnection Conn;
    /// <summary>
    /// Used only by delwebcatalog, and closed there before it calls the helpers that use Conn.
    /// </summary>
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    /// <summary>
    /// Set only on first load when cd is present, from Check_Integer applied to cd; both the mdy
    /// and del branches use it.
    /// </summary>
    public string catalogid;
    public string Array_infomation_images;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect(string) ends the response, so nothing below runs for a user without a
        // login session value.
        if (checkedUlogin() == false)
        {//判断是否正确登录
            Response.Redirect("login.aspx");
        }
        // Must run before showwebcatalog, because the list headings come from pageWords[28] to
        // [32].
        pageWords = System_object.PageWords(33, "webcatalog.aspx", Server.MapPath("~/admin/xml/webcatalog.xml"));//获取页面语言参数数组
        // A missing or unreadable word file sends the user to the message page with err=pagecfg.
        if (pageWords == null) Response.Redirect("../message.aspx?err=pagecfg");

        if (!Page.IsPostBack)
        {
            if (!Page.IsPostBack)
            {
                // The list is rendered before the action is handled; after a delete, delwebcatalog
                // renders it again so the removed row disappears.
                showwebcatalog();

                if (Request.QueryString["cd"] != null && Request.QueryString["cd"] != "")
                {
                    catalogid = System_object.Check_Integer(Request.QueryString["cd"].ToString());
                    // The links built by showwebcatalog always pass action together with cd, as
                    // either mdy or del.
                    if (Request.QueryString["action"].ToString() == "mdy")
                    {
                        Conn = new SqlConnection(Conn_class.Return_Conn());
                        Conn.Open();
                        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog where catalogid=" + catalogid + "", Conn);
                        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                        // When no row matches, the form stays empty and the hidden id stays blank,
                        // so a later submit takes the insert path.
                        if (sql数据读取Reader.Read())
                        {
                            catalog_name.Text = sql数据读取Reader["catalog_name"].ToString().Trim();
                            catalog_order.Text = sql数据读取Reader["catalog_order"].ToString().Trim();
                            catalog_title.Text = sql数据读取Reader["catalog_title"].ToString().Trim();
                            catalog_keywords.Text = sql数据读取Reader["catalog_keywords"].ToString().Trim();
                            catalog_description.Text = sql数据读取Reader["catalog_description"].ToString().Trim();
                            Lt_content.Value = sql数据读取Reader["catalog_text"].ToString().Trim();
                            // The hidden id carries the catalog into the postback; a non-empty
                            // value makes DordatoAction update instead of insert.
                            catalogid_.Value = catalogid;
                            // The stored image paths round-trip in hidden fields so that
                            // DordatoAction can keep them or delete the replaced files.
                            class_image1_.Value = sql数据读取Reader["catalog_image1"].ToString().Trim();
                            class_image2_.Value = sql数据读取Reader["catalog_image2"].ToString().Trim();
                            class_images_.Value = sql数据读取Reader["catalog_images"].ToString().Trim();

                        }
                        sql数据读取Reader.Close();
                        Lt_SqlCommand.Dispose();
                        Conn.Close(); Conn = null;
                    }

                    if (Request.QueryString["action"].ToString() == "del")
                    {
                        delwebcatalog(catalogid);
                    }
                }
                Copy_right_html.Text = System_object.Authour();
            }
        }
    }


    /// <summary>
    /// Runs in this order: upload files, rebuild the gallery list and delete unreferenced gallery
    /// files, validate, then insert or update, then re-render the list. Uploads and deletions have
    /// already happened when validation fails.
    /// </summary>
    protected void DordatoAction(object sender, CommandEventArgs e)
    {
        // Upload size limit in bytes. A file is saved only when its length is strictly below this
        // value.
        int int_image_site = 1000000;
        // Every text value passes through 我要替换字符串内容 before it is concatenated into the SQL below.
        string catalog_name_ = System_object.我要替换字符串内容(catalog_name.Text.ToString().Trim());
        string catalog_order_ = System_object.我要替换字符串内容(catalog_order.Text.ToString().Trim());
        string catalog_title_ = System_object.我要替换字符串内容(catalog_title.Text.ToString().Trim());
        string catalog_keywords_ = System_object.我要替换字符串内容(catalog_keywords.Text.ToString().Trim());
        string catalog_description_ = System_object.我要替换字符串内容(catalog_description.Text.ToString().Trim());

        string catalog_text_ = System_object.我要替换字符串内容(Lt_content.Value.ToString().Trim());

        string catalogid_ = System_object.我要替换字符串内容(this.catalogid_.Value.ToString().Trim());
        string class_image1_ = System_object.我要替换字符串内容(this.class_image1_.Value.ToString().Trim());
        string class_image2_ = System_object.我要替换字符串内容(this.class_image2_.Value.ToString().Trim());
        string class_images_ = System_object.我要替换字符串内容(this.class_images_.Value.ToString().Trim());

   

        string autoimagepath = "/public/upload/";
        string return_image1 = "";
        string return_image2 = "";

        // Request.Files holds all posted file inputs in form order. Index 0 maps to catalog_image1
        // and index 1 to catalog_image2. Later files keep their own name when saved and are
        // recorded in no column.
        HttpFileCollection files = HttpContext.Current.Request.Files;
        try
        {
            for (int iFile = 0; iFile < files.Count; iFile++)
            {
                HttpPostedFile postedFile = files[iFile];
                string fileName;
                string fileExtension;
                int fileSize;
                fileName = System.IO.Path.GetFileName(postedFile.FileName);
                fileSize = postedFile.ContentLength;
                fileExtension = System.IO.Path.GetExtension(fileName);
                // Becomes 14 digits in yyyyMMddHHmmss form after the separators are removed. The
                // index suffix keeps the two files of one second apart, for example <digits>0.jpg
                // and <digits>1.jpg.
                string now_time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                now_time = now_time.Replace(":", "");
                now_time = now_time.Replace("-", "");
                now_time = now_time.Replace(" ", "");
                if (iFile == 0)
                {
                    fileName = now_time + "0" + fileExtension;
                    // An empty file input posts an empty name with no extension, so no dot is
                    // present and the image path stays empty.
                    if (fileName.Trim().IndexOf(".") != -1)
                    {
                        return_image1 = autoimagepath + fileName;
                    }
                }
                if (iFile == 1)
                {
                    fileName = now_time + "1" + fileExtension;
                    if (fileName.Trim().IndexOf(".") != -1)
                    {
                        return_image2 = autoimagepath + fileName;
                    }
                }
                // Only .gif and .jpg files (case-insensitive) under the size limit are written to
                // /public/upload/. For example, a small .png is skipped without an alert, while an
                // oversize file shows pageWords[10].
                bool file_saved = false;
                if (fileSize < int_image_site)//图片限制大小在1000000字节以内
                {
                    if (fileExtension.ToLower() == ".gif")
                    {
                        postedFile.SaveAs(HttpContext.Current.Request.MapPath(autoimagepath) + fileName);
                        file_saved = true;
                    }
                    else if (fileExtension.ToLower() == ".jpg")
                    {
                        postedFile.SaveAs(HttpContext.Current.Request.MapPath(autoimagepath) + fileName);
                        file_saved = true;
                    }
                }
                else {
                    Response.Write("<script type='text/javascript'>alert('" + pageWords[10] + "  ');</script>");
                }
                // Clears the recorded path for any file not written, so the database is never
                // given a path with no file behind it.
                if (!file_saved)
                {
                    if (iFile == 0) return_image1 = "";
                    if (iFile == 1) return_image2 = "";
                }
            }
        }
        catch (Exception ex1)
        {
            // Any exception stops the loop and shows pageWords[11]; paths recorded before the
            // failure are kept.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[11]  + "  ');</script>");
        }

        string catalog_images_ = "";
        string catalog_images_new = "";
        //删除无用的图像
        try
        {
            // When no large_image field is posted, the exception is swallowed and the current
            // gallery list stays empty.
            catalog_images_ = Request.Form["large_image"].Trim().ToString();//引号中间是name属性值
        }
        catch (Exception e1)
        {
        }
        // Holds the previous gallery paths as a comma-terminated list; its last character is cut
        // off below on the assumption that it is that comma.
        string product_last_large = Request.Form["product_last_large"].Trim().ToString();
        if (product_last_large != "")
        {
            if (catalog_images_ != "")
            {
                // Doubled commas are collapsed first, then the trailing comma is dropped; for
                // example, "a.jpg,,b.jpg," becomes "a.jpg,b.jpg".
                catalog_images_ = catalog_images_.Replace(",,", ",");
                catalog_images_ = catalog_images_.Substring(0, catalog_images_.Length - 1);
                product_last_large = product_last_large.Substring(0, product_last_large.Length - 1);
                string[] arry;
                arry = catalog_images_.Split(',');
                string[] arry_last_large;
                arry_last_large = product_last_large.Split(',');
                // Keeps every old entry that contains a current entry as a substring and appends
                // it with a trailing comma. For example, with current "x.jpg" and old
                // "/public/upload/x.jpg,/public/upload/y.jpg", the new list is
                // "/public/upload/x.jpg," and y.jpg is deleted below.
                for (int i = 0; i < arry.Length; i++)
                {
                    if (product_last_large.IndexOf(arry[i]) != -1)
                    {
                        for (int j = 0; j < arry_last_large.Length; j++)
                        {
                            if (arry_last_large[j].IndexOf(arry[i]) != -1)
                            {
                                catalog_images_new = catalog_images_new + arry_last_large[j] + ",";
                            }
                        }
                    }

                }
                // Deletes each old gallery file that did not make it into the rebuilt list.
                for (int i = 0; i < arry_last_large.Length; i++)
                {
                    if (catalog_images_new.IndexOf(arry_last_large[i]) == -1)
                    {
                        DeleteUploadedFile(Server.MapPath("~/") + arry_last_large[i]);
                    }
                }
            }
            else
            {
                
                // No current gallery images were posted, so every previous gallery file is
                // deleted.
                product_last_large = product_last_large.Substring(0, product_last_large.Length - 1);
                string[] arry_last_large;
                arry_last_large = product_last_large.Split(',');
                for (int i = 0; i < arry_last_large.Length; i++)
                {
                    DeleteUploadedFile(Server.MapPath("~/") + arry_last_large[i]);
                }

            }


        }
        else {
            // Without a previous list nothing is rebuilt, and class_images_ keeps the value from
            // its hidden field.
            catalog_images_new = "";
        }

        if (catalog_images_new != "")
        {
            // Drops the trailing comma added during the rebuild.
            catalog_images_new = catalog_images_new.Substring(0, catalog_images_new.Length - 1);
        }

        // Compares the stored list with the rebuilt list after "../" is turned into "/", deletes
        // stored files no longer referenced, and then takes the rebuilt list.
        if (catalog_images_new.Trim() != "" && class_images_.Trim() != "")
        {

            string[] arry_last_large;
            arry_last_large = class_images_.Split(',');
            for (int i = 0; i < arry_last_large.Length; i++)
            {
                if (catalog_images_new.Trim().Replace("../", "/").IndexOf(arry_last_large[i]) == -1)
                {
                    DeleteUploadedFile(Server.MapPath("~/") + arry_last_large[i]);
                }
            }
            class_images_ = catalog_images_new.Trim().Replace("../","/");
        }
        // Whenever the rebuilt list is non-empty it replaces the stored gallery value; otherwise
        // the hidden-field value goes to the database unchanged.
        if (catalog_images_new.Trim() != "")
        {
            class_images_ = catalog_images_new.Trim().Replace("../", "/");
        }

        double order_value;
        long id_value;
        // The order must parse as an invariant-culture float ("3.5" passes, "3,5" fails). A
        // non-empty id must be plain digits under NumberStyles.None, so "-1" or " 7" fails. A
        // failure shows pageWords[13], re-renders the list and writes nothing.
        if (!double.TryParse(catalog_order_, NumberStyles.Float, CultureInfo.InvariantCulture, out order_value)
            || (catalogid_ != "" && catalogid_ != null && !long.TryParse(catalogid_, NumberStyles.None, CultureInfo.InvariantCulture, out id_value)))
        {
            ShowLabel.Text = pageWords[13];
            showwebcatalog();
            return;
        }

        // A blank hidden id means the form was not loaded through the mdy link, so a new catalog
        // is inserted.
        if (catalogid_ == "" || catalogid_ == null)
        {
            //添加操作
            string catalog_maxid = System_object.Add_MaxID("select max(catalogid) as MaxValue from Lt_catalog").ToString();
            // The id from Add_MaxID is used both for the column definitions, created first, and
            // for the catalog row. When either step fails, the column rows for that id are removed
            // so no orphans remain.
            if (createColum(catalog_maxid) == true)
            {
                if (System_object.执行sql语句("insert into Lt_catalog(catalogid,catalog_name,catalog_order,catalog_title,catalog_keywords,catalog_description,catalog_text,catalog_image1,catalog_image2,catalog_images) values(" + "" + catalog_maxid + ",'" + catalog_name_ + "'," + catalog_order_ + ",'" + catalog_title_ + "','" + catalog_keywords_ + "','" + catalog_description_ + "','" + catalog_text_ + "','"
                    + return_image1 + "','"
                    + return_image2 + "','"
                    + class_images_ + "')"))
                {
                    ShowLabel.Text = pageWords[12]; 
                }
                else {
                    // The catalog insert failed after its columns were created, so those column
                    // rows are removed.
                    System_object.执行sql语句("delete from Lt_catalog_colum where catalogid=" + catalog_maxid + "");
                    ShowLabel.Text = pageWords[13];
                }
            }
            else {
                System_object.执行sql语句("delete from Lt_catalog_colum where catalogid=" + catalog_maxid + "");
                ShowLabel.Text = pageWords[13]; 
            }
        }
        else
        {
            //修改操作
            if (return_image1.Trim().IndexOf(".") != -1)
            {
                // A new first image was uploaded, so the previously stored file is deleted;
                // otherwise the stored path is written back unchanged.
                DeleteUploadedFile(Server.MapPath("/") + class_image1_);
            }
            else {

                return_image1 = class_image1_;
            }
            // Applies the same rule to the second image.
            if (return_image2.Trim().IndexOf(".") != -1)
            {
                DeleteUploadedFile(Server.MapPath("/") + class_image2_);
            }
            else
            {
                return_image2 = class_image2_;
            }
            // Writes every field back by id, including the image paths resolved above.
            if (System_object.执行sql语句("update Lt_catalog set " +
                "catalog_order=" + catalog_order_ + "" +
                ",catalog_name='" + catalog_name_ + "'" +
                ",catalog_title='" + catalog_title_ + "'" +
                ",catalog_keywords='" + catalog_keywords_ + "'" +
                ",catalog_description='" + catalog_description_ + "'" +
                ",catalog_text='" + catalog_text_ + "'" +
                ",catalog_image1='" + return_image1 + "'" +
                ",catalog_image2='" + return_image2 + "'" +
                ",catalog_images='" + class_images_ + "'" +
                " where catalogid=" + catalogid_ + ""))
            {
                ShowLabel.Text = pageWords[12];
                // Disables the submit button after a successful update, so the same form is not
                // posted twice.
                sub_button.Enabled = false;
                
            }
            else
            {
                ShowLabel.Text = pageWords[13];

            }


        }
        // Re-renders the list so that new names or orders show after the insert or update.
        showwebcatalog(); 
    }

    //创建数据列表
    protected bool createColum(string catalog_maxid)
    {
        // Inserts 14 default column definitions for the new catalog, each in its own try, and
        // counts the inserts that succeed. At least 10 successes return true and keep the rows;
        // for example, 12 successes leave 12 rows. Fewer than 10 delete every row for the id and
        // return false. Exceptions from Open are not caught here.
        bool ifcreate = false; int product_num = 0;

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // Captions come from pageWords[14] to [27] and pass through 我要替换字符串内容. Editable columns
        // get orders 1 to 8 with state 1; the internal ones further down get order 0 and state 0.
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[14]) + "','product_name','varchar',1,1,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[15]) + "','product_no','varchar',2,1,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[16]) + "','tags_title','varchar',3,1,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[17]) + "','tags_keywords','varchar',4,1,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }

        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[18]) + "','tags_description','varchar',5,1,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }

        // The colum_js value for the float columns is an inline keypress handler that accepts only
        // digits (key codes 48–57) and the period (46) and blocks paste.
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[19]) + "','product_price1','float',6,1,'onkeypress=\"if ((event.keyCode<48||event.keyCode>57) && event.keyCode!=46) event.returnValue = false;\" onpaste=\"return false;\"',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[20]) + "','product_price2','float',7,1,'onkeypress=\"if ((event.keyCode<48||event.keyCode>57) && event.keyCode!=46) event.returnValue = false;\" onpaste=\"return false;\"',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        // The remark, pictures, images, upload-time, hits and classid columns are stored hidden,
        // with order 0 and state 0.
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[21]) + "','product_remark','ntext',0,0,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[22]) + "','product_pices','ntext',0,0,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[23]) + "','product_images','ntext',0,0,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[24]) + "','product_uptime','datetime',0,0,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[25]) + "','product_hits','int',0,0,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }

        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[26]) + "','classid','int',0,0,'',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }

        Lt_SqlCommand = new SqlCommand("insert into Lt_catalog_colum(catalogid,colum_text,colum_name,colum_type,colum_order,colum_state,colum_js,colum_isdef) values(" + catalog_maxid + ",'" + System_object.我要替换字符串内容(pageWords[27]) + "','product_order','float',8,1,'onkeypress=\"if ((event.keyCode<48||event.keyCode>57) && event.keyCode!=46) event.returnValue = false;\" onpaste=\"return false;\"',1)", Conn);
        try
        {
            Lt_SqlCommand.ExecuteNonQuery();
            Lt_SqlCommand.Dispose();
            product_num++;
        }
        catch (Exception ex)
        {
            Lt_SqlCommand.Dispose();
        }
        Conn.Close(); Conn = null;

        // The threshold of 10 counts successful inserts out of the 14 attempted.
        if (product_num < 10)
        {
            System_object.执行sql语句("delete from Lt_catalog_colum where catalogid=" + catalog_maxid + "");
            ifcreate = false;
        }
        else {
            ifcreate = true;
        }
        return ifcreate;
    }
    //栏目产品被删除，对产品数据表操作
    protected void del_DltProductColum(string catalogid_) {
        // Removes the catalog's products first and then its column definitions; delwebcatalog
        // calls this before it deletes the class rows.
        del_productClass(catalogid_);//删除分类
        System_object.执行sql语句("delete from Lt_catalog_colum where catalogid=" + catalogid_ + "");//删除栏目字段
    }
    /// <summary>
    /// Only forwards to del_ProductDedails with the same catalog id.
    /// </summary>
    protected void del_productClass(string catalogid2)
    {
        del_ProductDedails(catalogid2);
    }
    /// <summary>
    /// The argument is a catalog id, despite the parameter name. The productslist rows go first,
    /// because their subquery looks up Lt_products rows that the second statement deletes. Both
    /// statements find products through Lt_catalog_class, so the class rows must still exist.
    /// </summary>
    protected void del_ProductDedails(string productid)
    {
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("delete from Lt_productslist where productid in (select productid from Lt_products where classid in (select classid from Lt_catalog_class where catalogid=@catalogid));delete from Lt_products where classid in (select classid from Lt_catalog_class where catalogid=@catalogid)", Conn);
        // A single parameter supplies both statements of the batch.
        Lt_SqlCommand.Parameters.AddWithValue("@catalogid", productid);
        Lt_SqlCommand.ExecuteNonQuery();
        Lt_SqlCommand.Dispose();
        Conn.Close(); Conn = null;
    }

    /// <summary>
    /// Builds the list as an HTML table ordered by ascending catalog_order. Each row carries mdy
    /// and del links back to this page, and their texts reuse pageWords[31] and [32] from the
    /// headings.
    /// </summary>
    protected void showwebcatalog()
    {
        string show_info = ""; 
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog order by catalog_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        show_info += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        show_info += "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;"+pageWords[28]+"</td>";
        show_info += "<td align=\"center\">&nbsp;" + pageWords[29] + "</td>";
        show_info += "<td align=\"center\">&nbsp;" + pageWords[30] + "</td>";
        show_info += "<td align=\"center\">&nbsp;" + pageWords[31] + "</td>";
        show_info += "<td align=\"center\">&nbsp;" + pageWords[32] + "</td>";
        show_info += "</tr>"; 
        while (sql数据读取Reader.Read())
        {
           string id = sql数据读取Reader["catalogid"].ToString().Trim();
           show_info += "<tr bgcolor=\"#E8F1FF\">";
           show_info += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["catalogid"].ToString().Trim() + "</td>";
           show_info += "<td align=\"center\">&nbsp;" + sql数据读取Reader["catalog_name"].ToString().Trim() + "</td>";
           show_info += "<td align=\"center\">&nbsp;" + sql数据读取Reader["catalog_order"].ToString().Trim() + "</td>";
           show_info += "<td align=\"center\">&nbsp;<a href=\"webcatalog.aspx?cd=" + sql数据读取Reader["catalogid"].ToString().Trim() + "&action=mdy\">"+pageWords[31]+"</a></td>";
           show_info += "<td align=\"center\">&nbsp;<a href=\"webcatalog.aspx?cd=" + sql数据读取Reader["catalogid"].ToString().Trim() + "&action=del\">"+pageWords[32]+"</a></td>";
           show_info += "</tr>";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        show_info += "</table>";
        Conn.Close(); Conn = null;
        // The finished markup goes into Class_Label in a single assignment.
        Class_Label.Text = show_info;
    }

    //删除该栏目
    protected void delwebcatalog(string catalogid)
    {
        // Deletes the two image files and every gallery file from the stored row, then the
        // products and column definitions, then the catalog row and its class rows, and finally
        // re-renders the list. Class rows go last because the product deletion finds products
        // through Lt_catalog_class.
        string class_image1 = "";
        string class_image2 = "";
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog where catalogid=" + catalogid + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            class_image1 = sql数据读取Reader_["catalog_image1"].ToString().Trim();
            // An empty stored path resolves to the site root itself, which lies outside the upload
            // folder, so DeleteUploadedFile skips it.
            DeleteUploadedFile(Server.MapPath("/") + class_image1);
            class_image2 = sql数据读取Reader_["catalog_image2"].ToString().Trim();
            DeleteUploadedFile(Server.MapPath("/") + class_image2);
            if (sql数据读取Reader_["catalog_images"].ToString().Trim() != "")
            {
                string class_small_images = sql数据读取Reader_["catalog_images"].ToString().Trim();
                string[] arry_large;
                arry_large = class_small_images.Split(',');
                for (int i = 0; i < arry_large.Length; i++)
                {
                    // Gallery entries are split on commas and resolved from the application root.
                    DeleteUploadedFile(Server.MapPath("~/") + arry_large[i]);
                }
            }

        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close(); Conn_ = null;
        del_DltProductColum(catalogid);
        System_object.执行sql语句("delete from Lt_catalog where catalogid=" + catalogid + "");//删除栏目
        System_object.执行sql语句("delete from Lt_catalog_class where catalogid=" + catalogid + "");//删除分类
        showwebcatalog();
    }

    /// <summary>
    /// Deletes a file only when its fully resolved path lies inside the folder that /public/upload/
    /// maps to. A path that cannot be resolved, or one that escapes through "..", is skipped
    /// without error.
    /// </summary>
    private void DeleteUploadedFile(string filePath)
    {
        string separator = System.IO.Path.DirectorySeparatorChar.ToString();
        // The trailing separator keeps a sibling folder whose name starts with "upload" from
        // matching the prefix test.
        string uploadRoot = System.IO.Path.GetFullPath(Server.MapPath("/public/upload/")).TrimEnd(System.IO.Path.DirectorySeparatorChar) + separator;
        string fullPath;
        try
        {
            fullPath = System.IO.Path.GetFullPath(filePath);
        }
        catch (Exception)
        {
            return;
        }
        if (fullPath.StartsWith(uploadRoot, StringComparison.OrdinalIgnoreCase))
        {
            // The check runs on the resolved path, while DeleteFile receives the path as passed
            // in.
            System_object.DeleteFile(filePath);
        }
    }

    /// <summary>
    /// Convert.ToString returns an empty string for a missing session value, so only a non-empty
    /// Adm_LantLoginID counts as logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool checked_ulogin = false;
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            checked_ulogin = false;
        }
        else {
            checked_ulogin = true;
        }
        return checked_ulogin;
    }
}
