/*
 * Manages the classes of one catalog in the Lt_catalog_class table: it lists top-level classes
 * with their children, fills the form to edit one, deletes one along with its image files, and
 * saves new or edited classes with uploaded images. Page_Load requires a session login and page
 * words, then on the first request checks catalogid, builds the listing through showInfoClass and
 * handles the cd/action query for edit or delete. DordatoAction saves uploads into ../ico/,
 * reconciles the gallery list posted in large_image and product_last_large, then inserts or
 * updates depending on the hidden classid_ field. Hidden fields carry catalogid, the class id and
 * the old image names across postbacks. Two sets of connection, command and reader fields are
 * shared by all methods, so one set can stay open while the other runs a nested query.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;


public partial class admin_setcatalog :System.Web.UI.Page
{
    /// <summary>
    /// Filled by PageWords from the admin XML file; entries 13 to 24 are read below for alerts,
    /// status text, the dropdown's first item, table headers and link text.
    /// </summary>
    public string[] pageWords;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Conn, Lt_SqlCommand and sql数据读取Reader form one set and the underscore fields a second; an
    /// open reader keeps its connection busy, so a query run while the other set's reader is open
    /// must use the other set.
    /// </summary>
    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Set from the cd query value only on a first request; fields reset on every request, so the
    /// save path reads the hidden classid_ field instead.
    /// </summary>
    public string classid;
    public string Array_infomation_images;
    protected void Page_Load(object sender, EventArgs e)
    {       
        // Response.Redirect(url) ends the response by default, so nothing below runs for a visitor
        // without a login.
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
          //语言包
        pageWords = System_object.PageWords(25, "setcatalog.aspx", Server.MapPath("~/admin/xml/setcatalog.xml"));
        // Every later pageWords[n] lookup relies on this check having passed.
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }

        // Postbacks skip this block; controls keep their values through view state and the submit
        // handler does the saving.
        if (!this.Page.IsPostBack)
        {
            // A missing or empty catalogid sends the visitor to the site root.
            if (Request.QueryString["catalogid"] == "" || Request.QueryString["catalogid"] == null)
            {
                Response.Redirect("~/");
            }
            // Kept in a hidden field so showInfoClass and DordatoAction can read the catalog id on
            // postbacks, when the query string may be absent.
            catalogid.Value = System_object.Check_Integer(Request.QueryString["catalogid"].ToString());

            // Redirects back to the catalog list with action=err when the count lookup returns
            // null.
            if (Conn_class.getColum_value("select count(colid) from Lt_catalog_colum where catalogid=" + catalogid.Value + "") == null)
            {
                Response.Redirect("catalogclass.aspx?action=err");
            }

            // Has to run before the edit branch, because the parentid dropdown must already hold
            // the top-level classes for FindByValue to select the stored parent.
            showInfoClass();

            if (Request.QueryString["cd"] != null && Request.QueryString["cd"] != "")
            {
                classid = System_object.Check_Integer(Request.QueryString["cd"].ToString());

                // The action value picks edit (mdy) or delete (del); with any other value the
                // block only reads cd.
                if (Request.QueryString["action"].ToString() == "mdy")
                {
                    Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where classid=" + classid + "", Conn);
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                    if (sql数据读取Reader.Read())
                    {
                        class_name.Text = sql数据读取Reader["class_name"].ToString().Trim();
                        class_order.Text = sql数据读取Reader["class_order"].ToString().Trim();
                        file_name.Text = sql数据读取Reader["file_name"].ToString().Trim();
                        file_url.Text = sql数据读取Reader["file_url"].ToString().Trim();
                        class_title.Text = sql数据读取Reader["page_title"].ToString().Trim();
                        class_keywords.Text = sql数据读取Reader["page_keywords"].ToString().Trim();
                        class_description.Text = sql数据读取Reader["page_description"].ToString().Trim();
                        Lt_content.Value = sql数据读取Reader["class_content"].ToString().Trim();

                        // A non-empty classid_ is what makes DordatoAction update instead of
                        // insert.
                        classid_.Value = classid;
                        // The stored image names go into hidden fields so a save without new
                        // uploads keeps them, and a save with new uploads knows which old files to
                        // delete.
                        class_image1_.Value = sql数据读取Reader["class_image1"].ToString().Trim();
                        class_image2_.Value = sql数据读取Reader["class_image2"].ToString().Trim();
                        class_images_.Value = sql数据读取Reader["class_images"].ToString().Trim();

                        // A parentid of 0 marks a top-level class; the dropdown's first item
                        // already has value 0 and is selected after showInfoClass rebuilds it.
                        if (sql数据读取Reader["parentid"].ToString().Trim() != "0")
                        {
                            parentid.SelectedIndex = parentid.Items.IndexOf(parentid.Items.FindByValue(sql数据读取Reader["parentid"].ToString().Trim()));
                        }


                    }
                    // The reader is closed before the command is disposed and the connection
                    // closed, freeing Conn for later queries.
                    sql数据读取Reader.Close();
                    Lt_SqlCommand.Dispose();
                    Conn.Close();
                    Conn = null;
                }

                // delwebclass also rebuilds the listing, so the table shown afterwards no longer
                // contains the deleted row.
                if (Request.QueryString["action"].ToString() == "del")
                {
                    delwebclass(classid);
                }
            }

            Copy_right_html.Text = System_object.Authour();
        }
    }
    /// <summary>
    /// Command handler for the form's submit button; it runs after Page_Load on the postback.
    /// </summary>
    protected void DordatoAction(object sender, CommandEventArgs e)
    {
        // Compared with strict less-than, so a file of exactly 1,000,000 bytes is treated as too
        // large.
        int MaxFileSize = 1000000;   //  1000K   
        // Numeric fields pass through Check_Integer and are spliced into SQL unquoted; text fields
        // pass through 我要替换字符串内容 and are placed inside quotes.
        string _catalogid = System_object.Check_Integer(catalogid.Value.ToString().Trim());
        string _parentid = System_object.Check_Integer(parentid.Text.ToString().Trim());
        string _class_name = System_object.我要替换字符串内容(class_name.Text.ToString().Trim());
        string _class_order = System_object.Check_Integer(class_order.Text.ToString().Trim());
        string _file_name = System_object.我要替换字符串内容(file_name.Text.ToString().Trim());
        string _file_url = System_object.我要替换字符串内容(file_url.Text.ToString().Trim());
        string _class_title = System_object.我要替换字符串内容(class_title.Text.ToString().Trim());
        string _class_keywords = System_object.我要替换字符串内容(class_keywords.Text.ToString().Trim());
        string _class_description = System_object.我要替换字符串内容(class_description.Text.ToString().Trim());
        string _lt_content = System_object.我要替换字符串内容(Lt_content.Value.ToString().Trim());
        string _classid = System_object.我要替换字符串内容(classid_.Value.ToString().Trim());
        string _class_image1 = System_object.我要替换字符串内容(class_image1_.Value.ToString().Trim());
        string _class_image2 = System_object.我要替换字符串内容(class_image2_.Value.ToString().Trim());
        string _class_images = System_object.我要替换字符串内容(class_images_.Value.ToString().Trim());

        // Relative to this page; MapPath resolves it to the physical folder, and the same folder
        // is used when old images are deleted.
        string save_path = "../ico/";
        string class_image1 = "";
        string class_image2 = "";
        // Files are taken in posted order: index 0 becomes class_image1 and index 1 becomes
        // class_image2.
        HttpFileCollection hfc = HttpContext.Current.Request.Files;
        try
        {
            for (int i = 0; i < hfc.Count; i++)
            {
                HttpPostedFile upfile = hfc[i];
                string filename = Path.GetFileName(upfile.FileName);
                int filesize = upfile.ContentLength;
                string ext = Path.GetExtension(filename);
                // Removing ':', '-' and ' ' leaves a 14-digit yyyyMMddHHmmss stamp; the trailing
                // "0" or "1" keeps the two uploads from one request apart.
                string tmpdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                tmpdate = tmpdate.Replace(":", "");
                tmpdate = tmpdate.Replace("-", "");
                tmpdate = tmpdate.Replace(" ", "");
                if (i == 0)
                {
                    filename = tmpdate + "0" + ext;
                    // The name contains "." only when the upload had an extension, so an empty
                    // file input (no name, size 0) leaves class_image1 as "".
                    if (filename.Trim().IndexOf(".") != -1 && filesize < MaxFileSize && (ext.ToLower() == ".gif" || ext.ToLower() == ".jpg"))
                    {
                        class_image1 = System_object.我要替换字符串内容(filename);
                    }
                }
                if (i == 1)
                {
                    filename = tmpdate + "1" + ext;
                    if (filename.Trim().IndexOf(".") != -1 && filesize < MaxFileSize && (ext.ToLower() == ".gif" || ext.ToLower() == ".jpg"))
                    {
                        class_image2 = System_object.我要替换字符串内容(filename);
                    }
                }
                // Saving is checked apart from naming: files after index 1 keep their original
                // name and are still saved when they are .gif or .jpg.
                if (filesize < MaxFileSize)
                {
                    if (ext.ToLower() == ".gif")
                    {
                        upfile.SaveAs(HttpContext.Current.Request.MapPath(save_path) + filename);
                    }
                    if (ext.ToLower() == ".jpg")
                    {
                        upfile.SaveAs(HttpContext.Current.Request.MapPath(save_path) + filename);
                    }
                }
                else
                {
                    // Only a non-empty file can reach this alert, because an empty input has size
                    // 0.
                    Response.Write("<script type='text/javascript'>alert('" + pageWords[13] + "  ');</script>");
                }
            }
        }
        catch (Exception)
        {
            // Any exception ends the loop early; files saved before it stay on disk, and the save
            // below still runs.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[14] + "  ');</script>");
        }

        //图片
        string large_image = "";
        string images = "";
        try
        {
            // A missing large_image field makes Trim throw, which is swallowed, leaving
            // large_image as "" and sending the code to the delete-all branch.
            large_image = Request.Form["large_image"].Trim().ToString();
        }
        catch (Exception)
        {
        }
        // Holds the gallery paths from before the edit, each followed by a comma; the Substring
        // calls below drop that final comma.
        string product_last_large = Request.Form["product_last_large"].Trim().ToString();
        if (product_last_large != "")
        {
            //增加和修改
            if (large_image != "")
            {
                //将最后一位的逗号，和连续的两个逗号置空
                large_image = large_image.Replace(",,", ",");
                // Example: large_image "a.jpg,,b.jpg," becomes "a.jpg,b.jpg" and
                // product_last_large "p/a.jpg,p/c.jpg," becomes "p/a.jpg,p/c.jpg".
                large_image = large_image.Substring(0, large_image.Length - 1);
                product_last_large = product_last_large.Substring(0, product_last_large.Length - 1);
                //转换为数组
                string[] pic_array = large_image.Split(',');
                string[] lastpic_array = product_last_large.Split(',');
                //如果删产品中没有修改前的图片，则遍历母本，
                for (int i = 0; i < pic_array.Length; i++)
                {
                    // Continuing the example, "a.jpg" is found and its old entry "p/a.jpg," is
                    // added to images; "b.jpg" is not in the old list and is not kept.
                    if (product_last_large.IndexOf(pic_array[i]) != -1)
                    {
                        for (int j = 0; j < lastpic_array.Length; j++)
                        {
                            if (lastpic_array[j].IndexOf(pic_array[i]) != -1)
                            {
                                images += lastpic_array[j] + ",";
                            }
                        }
                    }
                }

                //删除母本
                for (int k = 0; k < lastpic_array.Length; k++)
                {
                    // Old entries that were not kept are deleted under the site root; in the
                    // example "p/c.jpg" is removed and images ends as "p/a.jpg,".
                    if (images.IndexOf(lastpic_array[k]) == -1)
                    {
                        DeleteUnder(Server.MapPath("~/"), lastpic_array[k]);
                    }
                }


            }
            else
            {
                //在新增产品页处理图片异常处
                product_last_large = product_last_large.Substring(0, product_last_large.Length - 1);
                string[] lastpic_array = product_last_large.Split(',');
                for (int l = 0; l < lastpic_array.Length; l++)
                {
                    DeleteUnder(Server.MapPath("~/"), lastpic_array[l]);
                }
            }
        }
        else
        {
            // With no previous list the stored class_images value is left as it came from the
            // hidden field.
            images = "";
        }
        if (images != "")
        {
            // Drops the trailing comma left by the collection loop, so "p/a.jpg," becomes
            // "p/a.jpg".
            images = images.Substring(0, images.Length - 1);
        }
        // Only when the kept list and the stored list are both non-empty: files in the stored list
        // are deleted under the site root, and the column is replaced by the kept list with "../"
        // rewritten to "/".
        if (images.Trim() != "" && _class_images.Trim() != "")
        {
            string[] array = _class_images.Split(',');
            for (int i = 0; i < array.Length; i++)
            {
                DeleteUnder(Server.MapPath("~/"), array[i]);
            }
            _class_images = images.Trim().Replace("../", "/");
        }

        // An empty classid_ means the form was not loaded through action=mdy, so a new row is
        // inserted.
        if (_classid == "" || _classid == null)
        {
            // The insert stores only images uploaded in this request; class_image1 and
            // class_image2 stay "" when nothing valid was uploaded.
            if (Conn_class.执行sql语句("insert into Lt_catalog_class(catalogid,parentid,class_order,class_name,file_name,file_url,page_title,page_keywords,page_description,class_content,class_image1,class_image2,class_images) values(" + _catalogid + "," + _parentid + "," + _class_order + ",'" + _class_name + "','" + _file_name + "','" + _file_url + "','" + _class_title + "','" + _class_keywords + "','" + _class_description + "','" + _lt_content + "','" + class_image1 + "','" + class_image2 + "','" + _class_images + "')"))
            {
                ShowLabel.Text = pageWords[15];
            }
            else
            {
                ShowLabel.Text = pageWords[16];
            }
        }
        else
        {
            // A new upload replaces the old file, which is deleted from ../ico/; without one, the
            // old name from the hidden field is written back unchanged.
            if (class_image1.Trim().IndexOf(".") != -1)
            {
                DeleteUnder(Server.MapPath("../ico/"), _class_image1);
            }
            else
            {
                class_image1 = _class_image1;
            }

            if (class_image2.Trim().IndexOf(".") != -1)
            {
                DeleteUnder(Server.MapPath("../ico/"), _class_image2);
            }
            else
            {
                class_image2 = _class_image2;
            }

            // The update is keyed on classid_ passed again through Check_Integer.
            if (Conn_class.执行sql语句("update Lt_catalog_class set catalogid=" + _catalogid + ",parentid=" + _parentid + ",class_order=" + _class_order + ",class_name='" + _class_name + "',file_name='" + _file_name + "',file_url='" + _file_url + "',page_title='" + _class_title + "',page_keywords='" + _class_keywords + "',page_description='" + _class_description + "',class_content='" + _lt_content + "',class_image1='" + class_image1 + "',class_image2='" + class_image2 + "',class_images='" + _class_images + "' where classid=" + System_object.Check_Integer(_classid) + ""))
            {
                ShowLabel.Text = pageWords[15];
                // Disabling the button after a successful update stops the same form from being
                // submitted again.
                sub_button.Enabled = false;
            }
            else
            {
                ShowLabel.Text = pageWords[16];
            }
        }
        // Rebuilds the dropdown and table so the saved change appears at once.
        showInfoClass();

    }
    /// <summary>
    /// Builds the parentid dropdown from the top-level classes, then renders an HTML table with
    /// each top-level class followed by its children, both in class_order. Both queries take
    /// catalogid from the hidden field as a parameter.
    /// </summary>
    protected void showInfoClass()
    {
        //清除下拉里的项
        parentid.Items.Clear();
        // Value 0 in the dropdown stands for "no parent", which saves the class as top-level.
        parentid.Items.Add(new ListItem(pageWords[17], "0"));
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        // Uses the underscore set and closes it before the second query, because the loop below
        // reopens Conn_ for each child query.
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid and parentid=0 order by class_order asc", Conn_);
        Lt_SqlCommand_.Parameters.AddWithValue("@catalogid", catalogid.Value);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            parentid.Items.Add(new ListItem(sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        string Array_value = "";
        string _classid = "";

        Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid and parentid=0 order by class_order ASC", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@catalogid", catalogid.Value);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        Array_value += "<table width=\"90%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // Entries 23 and 24 serve as both header text and the text of the edit and delete links.
        Array_value += "<tr bgcolor=\"#E8F1FF\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[18] + "</td><td align=\"center\">&nbsp;" + pageWords[19] + "</td><td align=\"center\">&nbsp;" + pageWords[20] + "</td><td align=\"center\">&nbsp;" + pageWords[21] + "</td><td align=\"center\">&nbsp;" + pageWords[22] + "</td><td align=\"center\">&nbsp;" + pageWords[23] + "</td><td align=\"center\">&nbsp;" + pageWords[24] + "</td></tr>";

        while (sql数据读取Reader.Read())
        {
            // Remembered so the child query below can use this row's id as its parentid.
            _classid = sql数据读取Reader["classid"].ToString().Trim();
            Array_value += "<tr bgcolor=\"#f6f6f6\">";
            Array_value += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["classid"].ToString().Trim() + "</td>";
            Array_value += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_name"].ToString().Trim() + "</td>";
            Array_value += "<td align=\"center\">&nbsp;" + sql数据读取Reader["class_order"].ToString().Trim() + "</td>";
            Array_value += "<td align=\"center\">&nbsp;" + sql数据读取Reader["file_name"].ToString().Trim() + "</td>";
            Array_value += "<td align=\"center\">&nbsp;<a href=\"" + sql数据读取Reader["file_url"].ToString().Trim() + "\" target=\"_blank\">" + sql数据读取Reader["file_url"].ToString().Trim() + "</a></td>";
            // The edit and delete links point back to this page with catalogid, cd and action,
            // which Page_Load reads on the next request.
            Array_value += "<td align=\"center\">&nbsp;<a href=\"setcatalog.aspx?catalogid=" + catalogid.Value + "&cd=" + sql数据读取Reader["classid"].ToString().Trim() + "&action=mdy\">" + pageWords[23] + "</a></td>";
            Array_value += "<td align=\"center\">&nbsp;<a href=\"setcatalog.aspx?catalogid=" + catalogid.Value + "&cd=" + sql数据读取Reader["classid"].ToString().Trim() + "&action=del\">" + pageWords[24] + "</a></td>";
            Array_value += "</tr>";
            //二级栏目
            Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid and parentid=@parentid order by class_order ASC", Conn_);
            Lt_SqlCommand_.Parameters.AddWithValue("@catalogid", catalogid.Value);
            Lt_SqlCommand_.Parameters.AddWithValue("@parentid", _classid);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {

                Array_value += "<tr bgcolor=\"#E8F1FF\">";
                Array_value += "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader_["classid"].ToString().Trim() + "</td>";
                Array_value += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_name"].ToString().Trim() + "</td>";
                Array_value += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["class_order"].ToString().Trim() + "</td>";
                Array_value += "<td align=\"center\">&nbsp;" + sql数据读取Reader_["file_name"].ToString().Trim() + "</td>";
                Array_value += "<td align=\"center\">&nbsp;<a href=\"" + sql数据读取Reader_["file_url"].ToString().Trim() + "\" target=\"_blank\">" + sql数据读取Reader_["file_url"].ToString().Trim() + "</a></td>";
                Array_value += "<td align=\"center\">&nbsp;<a href=\"setcatalog.aspx?catalogid=" + catalogid.Value + "&cd=" + sql数据读取Reader_["classid"].ToString().Trim() + "&action=mdy\">" + pageWords[23] + "</a></td>";
                Array_value += "<td align=\"center\">&nbsp;<a href=\"setcatalog.aspx?catalogid=" + catalogid.Value + "&cd=" + sql数据读取Reader_["classid"].ToString().Trim() + "&action=del\">" + pageWords[24] + "</a></td>";
                Array_value += "</tr>";
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Array_value += "</table>";
        Conn.Close();
        Conn = null;
        // The complete markup goes into the label in one assignment after both connections are
        // closed.
        Class_Label.Text = Array_value;
    }
    /// <summary>
    /// Deletes one class: it reads the row, deletes its two icons from ../ico/ and each gallery
    /// path under the site root, removes the children of a top-level class, then deletes the row
    /// and refreshes the listing.
    /// </summary>
    protected void delwebclass(string classid)
    {
        string _class_image1 = "";
        string _class_image2 = "";
        string _parentid = "";
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        // classid comes from Check_Integer in Page_Load and is spliced into the query.
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where classid=" + classid + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        if (sql数据读取Reader_.Read())
        {
            _parentid = sql数据读取Reader_["parentid"].ToString().Trim();
            _class_image1 = sql数据读取Reader_["class_image1"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("../ico/") + _class_image1);
            _class_image2 = sql数据读取Reader_["class_image2"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("../ico/") + _class_image2);

            if (sql数据读取Reader_["class_images"].ToString().Trim() != "")
            {
                string[] array;
                string _class_images = sql数据读取Reader_["class_images"].ToString().Trim();
                array = _class_images.Split(',');
                for (int i = 0; i < array.Length; i++)
                {
                    System_object.DeleteFile(Server.MapPath("~/") + array[i]);
                }
            }
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        // If no row was read, _parentid stays "" and no children are removed, but the delete
        // statement below still runs.
        if (_parentid == "0")
        {
            // Must come after Conn_ is closed, because delwebclassChild reassigns Conn_,
            // Lt_SqlCommand_ and the underscore reader.
            delwebclassChild(classid);
        }
        Conn_class.执行sql语句("delete from Lt_catalog_class where classid=" + classid + "");
        showInfoClass();
    }
    /// <summary>
    /// Deletes every row whose parentid matches, with each row's icons and gallery files; it
    /// selects by parentid alone, without a catalog filter.
    /// </summary>
    protected void delwebclassChild(string parentid_)
    {
        string _class_image1 = "";
        string _class_image2 = "";
        Conn_ = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where parentid=" + parentid_ + "", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        {
            _class_image1 = sql数据读取Reader_["class_image1"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("../ico/") + _class_image1);
            _class_image2 = sql数据读取Reader_["class_image2"].ToString().Trim();
            System_object.DeleteFile(Server.MapPath("../ico/") + _class_image2);

            if (sql数据读取Reader_["class_images"].ToString().Trim() != "")
            {
                string[] array;
                string _class_images = sql数据读取Reader_["class_images"].ToString().Trim();
                array = _class_images.Split(',');
                for (int i = 0; i < array.Length; i++)
                {
                    System_object.DeleteFile(Server.MapPath("~/") + array[i]);
                }
            }

            // Runs through Conn_class rather than Conn_, whose reader is still open on the rows
            // being walked.
            Conn_class.执行sql语句("delete from Lt_catalog_class where classid=" + sql数据读取Reader_["classid"].ToString().Trim() + "");
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
    }
    //检测用户是否登陆了？
    protected bool checkedUlogin()
    {
        //检测Session有没有保存？
        bool CheckLogin = false;
        // Convert.ToString turns a missing session entry into "", so the empty-string test is the
        // one that catches a visitor without a login.
        if ((Convert.ToString(Session["Adm_LantLoginID"]) == null) || (Convert.ToString(Session["Adm_LantLoginID"]) == ""))
        {
            CheckLogin = false;
        }
        else
        {
            CheckLogin = true;
        }
        return CheckLogin;
    }
    /// <summary>
    /// Passes the root together with root + name joined by plain concatenation, so no separator is
    /// inserted between them.
    /// </summary>
    private void DeleteUnder(string root, string name)
    {
        System_object.DeleteFileUnder(root, root + name);
    }
}
