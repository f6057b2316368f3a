/*
 * Shows a paged grid of videos, a tree of video classes and an article list, all as HTML built
 * from templates. VideoList1 counts the videos, derives the page count, reads the requested page
 * from the query string and redirects when that page is past the end. It then asks Second_DataBind
 * for that page's rows and writes the pager into ProductsPageLink. Second_DataBind gets the rows
 * from a stored procedure on its own connection, while VideoList1 keeps Conn open until it
 * returns. VideoClass nests each top-level class's children inside it, using a second connection
 * per class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Configuration;
public partial class publish_videos : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// RecordCount, PageCount, current_view_page and PageSize are set by VideoList1 and passed on
    /// to the pager builder.
    /// </summary>
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int i;
    public int PageSize;
    public int current_view_page;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            // The page keywords are looked up by the page name "videos.aspx", and only on the
            // first load.
            WebPageKeyWords = Conn_class.WebPageWords("videos.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }
    public string VideoList1(int Textlenth,int Pic_width,int Pic_height)
    {
        // The setting must be a positive integer. A value of 0 makes the modulo below throw a
        // DivideByZeroException, which nothing here catches.
        PageSize = Convert.ToInt32(ConfigurationManager.AppSettings["video_class_pageItems"].ToString()); ;        //每页的数目
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // COUNT(sourceid) counts rows whose sourceid is not null.
        SqlCommand sqlcount = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data", Conn);
        SqlDataReader sqldata = sqlcount.ExecuteReader();
        if (sqldata.Read())
        {
            RecordCount = int.Parse(sqldata["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
        sqldata.Close();
        sqlcount.Dispose();

        // This is a ceiling division. With PageSize 10, 25 records give 25 / 10 + 1 = 3 pages, and
        // 20 records give exactly 2.
        if (RecordCount % PageSize == 0)
        {
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }
        // The page number is taken only when Check_Integer does not return "0". Otherwise page 1
        // is shown.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")            //检查参数合法性
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // With no records PageCount is 0, and page 1 shows the empty list. Response.Redirect ends the
        // request here, so nothing below runs.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Response.Redirect("/publish"); //传入的页数大于总页，跳转至全部商品
        }

        // Conn stays open during this call, while Second_DataBind reads on a connection of its
        // own.
        string Html = Second_DataBind(PageSize, current_view_page, Textlenth,Pic_width,Pic_height);
        // The pager is built from the same counts used for the redirect check, with "videos" as
        // the link base and "Pre" and "Next" as the labels.
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "videos", "Pre", "Next");
        Conn.Close();
        Conn = null;
        return Html;
    }

    public string Second_DataBind(int PageSize, int current_page_, int lenth,int Pic_width,int Pic_height)
    {
        string Str_Left = null;
        string Str_Temp = null;
        string PicUrl = null;       //图片地址
        string DescribeText = null; //描述内容   
        string Top_adv = null;
        string showhtml_ = null;
        string showhtml = null;
        string bottom_adv = null;
        try
        {
            SqlConnection Conn_source = new SqlConnection(Conn_class.Return_Conn());
            Conn_source.Open();
            // The prodcu_PageList stored procedure gets the page number, the page size, the table
            // name, the key column and an empty filter. Only the first table it returns is read.
            SqlDataAdapter Objdataadapter = new SqlDataAdapter("prodcu_PageList", Conn_source);

            Objdataadapter.SelectCommand.CommandType = CommandType.StoredProcedure;

            Objdataadapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            Objdataadapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            Objdataadapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_video_data");
            Objdataadapter.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
            Objdataadapter.SelectCommand.Parameters.AddWithValue("@Where", "");
            DataSet Ds = new DataSet();
            Objdataadapter.Fill(Ds);
            if (Ds != null)
            {
                string fileContent = System_object.ReadFile(Server.MapPath("~/template/VideoList1.html"));

                Str_Left = "<!--<1-->" + System_object.GetsubString(fileContent, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                Top_adv = System_object.GetPreString(fileContent, "<!--<1-->");
                bottom_adv = System_object.GetEndString(fileContent, "<!--1>-->");
                // The loop declares a local i equal to the row count, which hides the i field, and
                // uses j as the row index.
                for (int i = Ds.Tables[0].Rows.Count, j = 0; j < i; j++)
                {
                    Str_Temp = Str_Left;
                    DataRow dr = Ds.Tables[0].Rows[j];
                    //图象
                    if (dr["source_image1"].ToString().Trim().Length > 2)
                    {
                        PicUrl = dr["source_image1"].ToString().Trim();
                    }
                    else
                    {
                        PicUrl = "/video/ico/product_demo.gif";
                    }
                    //截取描述
                    DescribeText = Regex.Replace(dr["source_content"].ToString(), "<[^>]*>", "");
                    if (dr["source_content"].ToString().Length > lenth)
                    {
                        DescribeText = Regex.Replace(dr["source_content"].ToString(), "<[^>]*>", "");
                        DescribeText = DescribeText.Substring(0, Math.Min(lenth, DescribeText.Length));
                    }
                    // $_item1 gets an image link sized by Pic_width and Pic_height, $_item2 a
                    // title link, and $_item3 the description. Both links go to
                    // /html/video_{sourceid}.html.
                    showhtml_ = "<a href=\"/html/video_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\"><img src=\"" + PicUrl + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["source_title"].ToString().Trim() + "\" /></a>";
                    Str_Temp = Str_Temp.Replace("$_item1", showhtml_);
                    Str_Temp = Str_Temp.Replace("$_item2", "<a href=\"/html/video_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\">" + dr["source_title"].ToString().Trim() + "</a>");
                    Str_Temp = Str_Temp.Replace("$_item3", DescribeText);
                    // Rows are appended with no separator between them.
                    showhtml += Str_Temp;
                }
            }
            Conn_source.Close();
            Conn_source = null;
            //======================================================================
            //删除html代码标记
            //======================================================================
            showhtml = showhtml.Replace(@"<!--<1-->", "");
            showhtml = showhtml.Replace(@"<!--1>-->", "");
            showhtml = showhtml.Replace("\r\n", "");
            string ReturnValue = Top_adv + showhtml + bottom_adv;
            return ReturnValue;
        }
        catch (Exception)
        {
            // Any failure, including an error from the stored procedure, returns null.
            return null;
        }
    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// VideoClass.html holds block 1 for a top-level class, and inside it block 2 for one child
    /// class. itemsBr and StrBr control the line breaks placed between children.
    /// </summary>
    public string VideoClass(int itemsBr, string StrBr)
    {
        string Str_Left = null;
        string Str_Temp = null;
        string Str_Center = null;
        string Ico_adv_UserSkin = null;
        string bottom_adv = null;
        string Top_adv = null;
        string Skin_Body_Left = null;
        string showhtml = null;
        int k = 0;
        try
        {
            //读出Body
            string fileContent = System_object.ReadFile(Server.MapPath("~/template/VideoClass.html"));

            Top_adv = System_object.GetPreString(fileContent, "<!--<1-->");
            bottom_adv = System_object.GetEndString(fileContent, "<!--1>-->");

            Str_Left = "<!--<1-->" + System_object.GetsubString(fileContent, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            Str_Center = "<!--<2-->" + System_object.GetsubString(fileContent, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Top-level classes are those with parentid 0, ordered by class_order.
            Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=0 order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Str_Temp = null;
                // Ico_adv_UserSkin first holds the classid used as the child query parameter.
                // Later it holds the finished block for this class.
                Ico_adv_UserSkin = sql数据读取Reader["classid"].ToString().Trim();
                // A top-level class links to /html/video_catalog_{classid}_1.html, and its
                // children link to /html/video_class_{classid}_1.html.
                Skin_Body_Left = Str_Left.Replace("$_item0", "<a href=\"/html/video_catalog_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");

                k = 0;
                // A second connection is opened because the outer reader is still open on Conn,
                // and a connection without MARS allows only one open reader.
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where parentid=@parentid order by class_order ASC", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@parentid", Ico_adv_UserSkin);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                while (sql数据读取Reader_.Read())
                {
                    k++;
                    Str_Temp = Str_Temp + Str_Center.Replace("$_item1", "<a href=\"/html/video_class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                    // This inserts StrBr after every itemsBr children: with itemsBr 3, after the
                    // 3rd, 6th and so on. An empty StrBr adds no breaks. An itemsBr of 0 throws at
                    // the modulo, and the catch returns an empty string.
                    if (k >= itemsBr && (k % itemsBr == 0) && StrBr != "")
                    {
                        Str_Temp = Str_Temp + StrBr + "\r";
                    }
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;
                // The block-2 template inside the filled block 1 is replaced by the joined
                // children. A class with no children leaves Str_Temp null, which removes the
                // block.
                Ico_adv_UserSkin = Skin_Body_Left.Replace(Str_Center, Str_Temp);
                showhtml += Ico_adv_UserSkin;
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            //======================================================================
            //删除html代码标记
            //======================================================================
            showhtml = showhtml.Replace(@"<!--<1-->", "");
            showhtml = showhtml.Replace(@"<!--1>-->", "");
            showhtml = showhtml.Replace("\r\n", "");

            // Block-2 markers are removed only after the block-1 markers, because they can only
            // appear inside filled block 1.
            showhtml = showhtml.Replace(@"<!--<2-->", "");
            showhtml = showhtml.Replace(@"<!--2>-->", "");
            showhtml = showhtml.Replace("\r\n", "");
            string ReturnValue = Top_adv + showhtml + bottom_adv;
            return ReturnValue;
        }
        catch (Exception)
        {
            // On any error this returns an empty string, whereas Second_DataBind returns null.
            return "";
        }
    }
    /// <summary>
    /// Works like ArticleList1Col but reads the Lt_article_data table and uses the NewsPro1Col.html
    /// template.
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem,int Pic_width)
    {
        bool IsNo = false;
        string readsql = null;
        string showItemSql = null;
        string Skin_Body_Left = null;   //模板的皮肤-css,图片列表
        string EndUserSkin = null;   //中止合成
        string showhtml = null;            //文章列表
        string Ico_adv_UserSkin = null;
        string[] Str_UserSkin;  //皮肤
        try
        {
            if (noclassid != "" && noclassid != null && Regex.IsMatch(noclassid, @"^[0-9,\s]+$"))
            {
                IsNo = true;
            }
            if (showItem > 0)
            {
                showItemSql = " top " + showItem + " ";
            }
            //===================================
            if (classid == "" || classid == null)
            {
                if (IsNo == true)
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data order by articleid desc";
                }
            }
            else
            {
                //判断
                if (IsNo == true)
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data where classid=@classid and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    readsql = "select " + showItemSql + "* from Lt_article_data where classid=@classid order by articleid desc";
                }
            }
            //=======================================================================================
            //读出皮肤
            //=======================================================================================
            Str_UserSkin = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);        //读入页面模板如ArticleSkin
            //=======================================================================================
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(readsql, Conn);
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Skin_Body_Left = Str_UserSkin[1];
                Skin_Body_Left = Skin_Body_Left.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // The same rule as ArticleList1Col applies: an image link when image_title is not
                // "0" and article_image1 is not blank, and a title link otherwise.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    Ico_adv_UserSkin = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    Skin_Body_Left = Skin_Body_Left.Replace("$_item1", Ico_adv_UserSkin);
                }
                else
                {
                    Skin_Body_Left = Skin_Body_Left.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }

                showhtml = showhtml + Skin_Body_Left + "\r";

            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // The row block inside the full template is replaced by the joined rows. With no rows,
            // showhtml stays null and the block is removed.
            Str_UserSkin[0] = Str_UserSkin[0].Replace(Str_UserSkin[1], showhtml);
            EndUserSkin = Str_UserSkin[0];
        }
        catch (Exception)
        {
            // An empty string becomes the returned HTML.
            EndUserSkin = "";
        }

        return EndUserSkin;
    }
}
