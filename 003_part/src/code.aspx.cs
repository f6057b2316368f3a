/*
 * Takes a free-code submission from a visitor. On first load it fills the button caption, the
 * signed-in member's contact details and two checkbox lists read from the database. On the button
 * click it checks the session image code, saves at most one uploaded file and inserts one row into
 * Lt_free_code. Page_Load, ProjectList1Col and WebAdvs1Col share the Conn, Lt_SqlCommand and
 * sql数据读取Reader fields: each opens its own connection into Conn, walks the reader, then sets Conn
 * back to null, so their runs must not overlap. ProjectList1Col and WebAdvs1Col fill an HTML
 * template from Conn_class.getTemplate, repeating its row fragment once per database row.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;


public partial class code : System.Web.UI.Page
{
    protected publish_webtop Pager1;
    protected System.Web.UI.WebControls.Literal Literal1;
    protected System.Web.UI.WebControls.TextBox code_title;
    protected System.Web.UI.WebControls.CheckBoxList tech_lang;
    protected System.Web.UI.WebControls.CheckBoxList operation_os;
    protected System.Web.UI.WebControls.TextBox code_time;
    protected System.Web.UI.WebControls.TextBox code_exp;
    protected System.Web.UI.WebControls.TextBox code_remark;
    protected System.Web.UI.WebControls.FileUpload FileUpload1;
    protected System.Web.UI.WebControls.TextBox user_name;
    protected System.Web.UI.WebControls.TextBox user_telephone;
    protected System.Web.UI.WebControls.TextBox user_qq;
    protected System.Web.UI.WebControls.TextBox user_email;
    protected System.Web.UI.WebControls.TextBox confirm_data;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Literal WebCopyRight;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// Filled on every request, postbacks included, so both arrays are set before any later code on
    /// the page reads them.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// Shared by Page_Load, ProjectList1Col and WebAdvs1Col: each assigns a new connection, command
    /// and reader here and leaves Conn null after closing, so a method running while another holds
    /// these fields would overwrite them.
    /// </summary>
    public System.Data.SqlClient.SqlConnection Conn;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader;

    protected void Page_Load(object sender, EventArgs e)
    {

         // PageWords is asked for 16 entries from code.xml. A null result sends the visitor to the
         // error page, and Response.Redirect ends the response, so the indexing below never runs
         // on null.
         pageWords = System_object.PageWords(16, "code.aspx", Server.MapPath("~/xml/code.xml"));
         if (pageWords == null)//如果没有页面标题数组
         {
             //重新定向错误提示页
             Response.Redirect("message.aspx?err=pagecfg");
         }

        // Runs on postbacks too, unlike the control filling below, which relies on view state to
        // keep the caption and lists across the click.
        WebPageKeyWords = Conn_class.WebPageWords("code.aspx");

        if (!IsPostBack)
        {
            
            // Entry 14 of the 16 page words is the submit caption; it is set once and kept in view
            // state.
            Button1.Text = pageWords[14];
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            // With no login in session, Convert.ToString turns the missing value into an empty
            // string. Only a non-null array fills the contact boxes, and the visitor can still
            // edit them before sending.
            string[] userArray = Conn_class.getUserArray(Convert.ToString(Session["VUserLoginID"]));//获取会员数组信息

            if (userArray != null)
            {
                // The array is not in field order: index 1 is the name, 2 the telephone, 3 the
                // email and 4 the QQ number, so the email and QQ lines use indexes 3 and 4
                // swapped.
                user_name.Text = userArray[1];
                user_telephone.Text = userArray[2];
                user_qq.Text = userArray[4];
                user_email.Text = userArray[3];
            }

            // Items are cleared first, so each list holds exactly the rows of its table in their
            // stored order.
            tech_lang.Items.Clear();
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_code_class order by product_typeorder asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            // Each option shows the trimmed product_type and carries the trimmed ptypeid as its
            // value, but Button1_Click stores the shown text, not this id.
            while (sql数据读取Reader.Read())
            {
                //开发语言绑定数据
                tech_lang.Items.Add(new ListItem(sql数据读取Reader["product_type"].ToString().Trim(), sql数据读取Reader["ptypeid"].ToString().Trim()));
            }
            // The first reader must be closed before the same open connection can run the second
            // query.
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            operation_os.Items.Clear();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_operation_class order by system_typeorder asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                //运行系统绑定数据
                operation_os.Items.Add(new ListItem(sql数据读取Reader["system_type"].ToString().Trim(), sql数据读取Reader["systemid"].ToString().Trim()));
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();


            // Closed after both lists, so one connection serves the two queries; Conn is nulled to
            // match the other methods that share the field.
            Conn.Close();
            Conn = null;
        }
    }

    /// <summary>
    /// 获取不同页面的广告数组输出
    /// </summary>
    /// <param name="pageName">页面名称(不带扩展名)</param>
    /// <returns></returns>
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }


    protected void Button1_Click(object sender, EventArgs e)
    {
        // Anonymous submissions are stored with user id "0"; a signed-in member's session id
        // replaces it.
        string puserid = "0";
        if (Convert.ToString(Session["VUserLoginID"]) != "")
        {
            puserid = Convert.ToString(Session["VUserLoginID"]);
        }
        // Every free-text field goes through System_object.我要替换字符串内容 before storage, while the
        // checkbox texts and code_time take other paths.
        string p_code_title = System_object.我要替换字符串内容(code_title.Text);
        string tech_lang_Value = null;
        // Selected texts are joined with a trailing comma. Picking items A and B gives "A,B,", and
        // the Substring below cuts the last character to leave "A,B". With nothing picked the
        // value stays null and is later stored as an empty string.
        foreach (ListItem li in tech_lang.Items)
        {
            if (li.Selected)
            {
                tech_lang_Value = tech_lang_Value + li.Text + ",";
            }
        }
        if (tech_lang_Value != null)
        {
            tech_lang_Value = tech_lang_Value.Substring(0, tech_lang_Value.Length - 1);
        }

        string operation_os_Value = null;
        foreach (ListItem li in operation_os.Items)
        {
            if (li.Selected)
            {
                operation_os_Value = operation_os_Value + li.Text + ",";
            }
        }
        if (operation_os_Value != null)
        {
            operation_os_Value = operation_os_Value.Substring(0, operation_os_Value.Length - 1);
        }
        // code_time goes through Check_Integer rather than the text cleaner.
        string REcode_time = System_object.Check_Integer(code_time.Text);
        string p_code_exp = System_object.我要替换字符串内容(code_exp.Text);
        string p_code_remark = System_object.我要替换字符串内容(code_remark.Text);
        string p_user_name = System_object.我要替换字符串内容(user_name.Text);
        string p_user_telephone = System_object.我要替换字符串内容(user_telephone.Text);
        string p_user_qq = System_object.我要替换字符串内容(user_qq.Text);
        string p_user_email = System_object.我要替换字符串内容(user_email.Text);

        // The submission time is stored as DateTime.ToString output in the server's current
        // culture format.
        string nowtime = System.DateTime.Now.ToString();//获取系统时间
        // Limit in bytes. The size check below is strict, so a file of exactly 2000000 bytes is
        // refused.
        int TPicSize = 2000000;//2000000表示2M

        // This virtual folder is both where the file is saved and the start of the stored path, so
        // the row holds a site-relative URL.
        string picpath = "/public/code/";
        string REconfirm_data = System_object.我要替换字符串内容(confirm_data.Text);//验证码变量
        // The insert runs only when the session holds a non-empty image code equal to the cleaned
        // input. An empty session value never matches, so a visitor who never loaded the image is
        // sent back to the form.
        if (Convert.ToString(Session["ConfirmImageNumber"]) != "" && Convert.ToString(Session["ConfirmImageNumber"]) == REconfirm_data)//写入数据库
        {
            // Removed as soon as it matches, so one image code allows one submission attempt.
            Session.Remove("ConfirmImageNumber");
            string re_code_file = null;//【代码文件上传】
            string webPath = "";
                // Reads every posted file, not just FileUpload1, but only the file at index 0 can
                // be saved.
                System.Web.HttpFileCollection files = System.Web.HttpContext.Current.Request.Files;
                try
                {
                    for (int i = 0; i < files.Count; i++)//循环上传文件
                    {
                        System.Web.HttpPostedFile file = files[i];

                        string fileName = System.IO.Path.GetFileName(file.FileName);
                        int fileSize = file.ContentLength;//上传文件大小
                        string fileExtension = System.IO.Path.GetExtension(fileName);//取得文件扩展名
                        // The "yyyy-MM-dd HH:mm:ss" timestamp loses its colons, dashes and space,
                        // leaving 14 digits that become the stored file name.
                        string rndNumber = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        rndNumber = rndNumber.Replace(":", "");//去除冒号
                        rndNumber = rndNumber.Replace("-", "");//去除横杠
                        rndNumber = rndNumber.Replace(" ", "");//去除空格
                        // Only the first posted file is considered, and only when smaller than
                        // TPicSize; otherwise nothing is saved and webPath stays empty.
                        if (i == 0 && fileSize < TPicSize)
                        {
                            // The extension test is case-insensitive, but the original name is
                            // discarded while the extension keeps its case. A file called demo.Zip
                            // is saved as the 14 digits followed by .Zip.
                            if (fileExtension.ToLower() == ".gif" || fileExtension.ToLower() == ".jpg" || fileExtension.ToLower() == ".doc" || fileExtension.ToLower() == ".xls" || fileExtension.ToLower() == ".rar" || fileExtension.ToLower() == ".zip" || fileExtension.ToLower() == ".psd")
                            {
                                fileName = rndNumber + fileExtension;
                                // fileExtension passed the list above, so fileName always contains
                                // a dot here and webPath is set before the save.
                                if (fileName.Trim().IndexOf(".") != -1)//是正确的数据
                                {
                                    webPath = picpath + fileName;
                                }
                                // MapPath turns the virtual folder into a disk path. If any step
                                // in the loop throws, the catch below swallows it and the insert
                                // still runs.
                                file.SaveAs(System.Web.HttpContext.Current.Request.MapPath(picpath) + fileName);
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    //获取上传文件网址不成功时执行语句
                }
                // An empty string here means no file was accepted.
                re_code_file = webPath;

                // Every value goes in as a parameter, and code_confirm is written as the literal 0
                // for each new row.
                string sql = "insert into Lt_free_code(userid,";
                sql = sql + "code_title,tech_lang,operation_os,code_time,";
                sql = sql + "code_exp,code_remark,code_file,user_name,user_telephone,";
                sql = sql + "user_qq,user_email,code_now,code_confirm) values(";
                sql = sql + "@userid,@code_title,@tech_lang,@operation_os,@code_time,";
                sql = sql + "@code_exp,@code_remark,@code_file,@user_name,@user_telephone,";
                sql = sql + "@user_qq,@user_email,@code_now,0)";
                bool inserted = false;
                try
                {
                    using (SqlConnection insertConn = new SqlConnection(Conn_class.Return_Conn()))
                    using (SqlCommand insertCmd = new SqlCommand(sql, insertConn))
                    {
                        insertCmd.Parameters.AddWithValue("@userid", puserid);
                        // Null values are replaced by empty strings, so every parameter carries a
                        // value.
                        insertCmd.Parameters.AddWithValue("@code_title", p_code_title ?? "");
                        insertCmd.Parameters.AddWithValue("@tech_lang", tech_lang_Value ?? "");
                        insertCmd.Parameters.AddWithValue("@operation_os", operation_os_Value ?? "");
                        insertCmd.Parameters.AddWithValue("@code_time", REcode_time ?? "");
                        insertCmd.Parameters.AddWithValue("@code_exp", p_code_exp ?? "");
                        insertCmd.Parameters.AddWithValue("@code_remark", p_code_remark ?? "");
                        insertCmd.Parameters.AddWithValue("@code_file", re_code_file ?? "");
                        insertCmd.Parameters.AddWithValue("@user_name", p_user_name ?? "");
                        insertCmd.Parameters.AddWithValue("@user_telephone", p_user_telephone ?? "");
                        insertCmd.Parameters.AddWithValue("@user_qq", p_user_qq ?? "");
                        insertCmd.Parameters.AddWithValue("@user_email", p_user_email ?? "");
                        insertCmd.Parameters.AddWithValue("@code_now", nowtime);
                        insertConn.Open();
                        // Success means at least one row was written; any exception, including a
                        // failed open, counts as failure.
                        inserted = insertCmd.ExecuteNonQuery() > 0;
                    }
                }
                catch (System.Exception)
                {
                    inserted = false;
                }
                if (inserted)//成功地加入数据库
                {
                    Button1.Enabled = false;//按钮暂时失效，防止重复提交
                    // A successful insert leads to message.aspx with action=code. Failures reload
                    // an empty form, and the visitor's input is not kept.
                    Response.Redirect("message.aspx?action=code");
                }
                else
                {
                    Response.Redirect("code.aspx");//没正确处理完就重新加载
                }

        }
        else
        {
            // A wrong or missing image code lands here, skipping both the upload and the insert.
            Response.Redirect("code.aspx");//没正确处理完就重新加载
        }
    }

    /// <summary>
    /// Lists rows from Lt_article_data_view, newest articleid first, in the ProjectList1Col.html
    /// template. classid narrows the list to one class, noclassid is placed inside a not in(...)
    /// list, a showItem above 0 adds a top clause, and Pic_width sets image widths. Any exception
    /// returns an empty string.
    /// </summary>
    public string ProjectList1Col(string classid,string noclassid, int showItem,int Pic_width)
    {
        // The stored html setting chooses the link style: "1" links to article.aspx?id=, and any
        // other value links to a prebuilt /html/article_{id}.html page.
        string EfectImageDivData = Conn_class.getColum_value("select html from Lt_sys_config");
        string ListSql = null;//取项目信息的SQL语句

        string[] item;
        string ItemOne = null;
        string tempData = null;
        string PageData = null;
        string imageString = null;

        string noclassid_exit = "0";
        if (noclassid != "" && noclassid != null)
        {
            noclassid_exit = "1";
        }

        // For showItem 5 the clause is " top 5 ", giving "select  top 5 * from ...". Zero or less
        // leaves it out, so every matching row is read.
        string showItemCount = "";
        if (showItem > 0)
        {
            showItemCount = " top " + showItem + " ";
        }
        try
        {
            // Four query shapes come from whether classid and noclassid are empty or null. With
            // classid 3 and noclassid "7,8", rows must be in class 3 and outside classes 7 and 8.
            if (classid == "" || classid == null)
            {
                if (noclassid_exit == "1")
                {
                    ListSql = "select " + showItemCount + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    ListSql = "select " + showItemCount + "* from Lt_article_data_view order by articleid desc";
                }
                
            }
            else
            {
                if (noclassid_exit == "1")
                {
                    ListSql = "select " + showItemCount + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                   ListSql = "select " + showItemCount + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc"; 
                }


            }
            // item[0] holds the whole template and item[1] the fragment repeated per row, with
            // $_item1 for the link or image and $_item2 for article_time.
            item = Conn_class.getTemplate(Server.MapPath("~/template/ProjectList1Col.html"), 1);
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand(ListSql, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                ItemOne = item[1];
                ItemOne = ItemOne.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                if (EfectImageDivData == "1")//静态
                {
                    // An image link is built only when image_title is not "0" and article_image1
                    // is non-empty; otherwise the title becomes a text link.
                    if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")//有图片
                    {
                        imageString = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        ItemOne = ItemOne.Replace("$_item1", imageString);
                    }
                    else
                    {
                        ItemOne = ItemOne.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }
                else
                {
                    if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")//有图片
                    {
                        imageString = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                        ItemOne = ItemOne.Replace("$_item1", imageString);
                    }
                    else
                    {
                        ItemOne = ItemOne.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                    }
                }

                tempData = tempData + ItemOne + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The fragment inside the full template is swapped for the joined rows. With no rows
            // tempData is null, and String.Replace with null removes the fragment, leaving an
            // empty list.
            item[0] = item[0].Replace(item[1], tempData);
            PageData = item[0];
        }
        catch (System.Exception)
        {
            PageData = "";
        }
        return PageData;
    }


    /// <summary>
    /// Same template pattern as ProjectList1Col over Lt_webadvs, at most advItems rows with the
    /// highest links_order first, using WebAdvs1Col.html. Rows with links_file become image links
    /// sized by links_width, and other rows become text links. Any exception returns null rather
    /// than an empty string.
    /// </summary>
    public string WebAdvs1Col(int advItems)
    {
        string tempData = null;
        string ItemOne = null;
        string imageString = null;
        string[] item;
        string PageData;
        try
        {
            item = Conn_class.getTemplate(Server.MapPath("~/template/WebAdvs1Col.html"), 1);
            Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select top " + advItems + " * from Lt_webadvs order by links_order desc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                ItemOne = item[1];
                if (sql数据读取Reader["links_file"].ToString().Trim() != null && sql数据读取Reader["links_file"].ToString().Trim() != "")//存在图片
                {
                    imageString = "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\"><img src=\"" + sql数据读取Reader["links_file"].ToString() + "\" width=\"" + sql数据读取Reader["links_width"].ToString() + "\" border=\"0\" alt=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\" /></a>";
                    ItemOne = ItemOne.Replace("$_item1", imageString);
                }
                else
                {
                    ItemOne = ItemOne.Replace("$_item1", "<a href=\"" + sql数据读取Reader["links_url"].ToString() + "\" title=\"" + sql数据读取Reader["links_title"].ToString().Trim() + "\">" + sql数据读取Reader["links_title"].ToString().Trim() + "</a>");
                }
                tempData = tempData + ItemOne + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            item[0] = item[0].Replace(item[1], tempData);
            PageData = item[0];
        }
        catch (Exception)
        {
            PageData = null;
        }
        return PageData;
    }

    /// <summary>
    /// Typed access to the current request's profile, cast to DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
}
