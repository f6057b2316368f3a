using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

public partial class photos : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Page meta strings for photos.aspx from WebPageWords; nothing in this page overrides them.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// Conn is used by PhotoList3 and NewsPro1Col, and the underscore pair by PhotoClass. Each
    /// method reassigns them, so calls must not overlap.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Paging state set by PhotoList3 and handed to BuildPager.
    /// </summary>
    public int RecordCount = 0;
    public int PageCount = 0;
    public int CurrentPage;
    public int ItemIndex;
    public int PageSize = 0;//定义PageSize变量记录每页的数量
    public int current_view_page = 0;//定义current_view_page变量记录当前页数
    protected void Page_Load(object sender, EventArgs e)
    {
        //显示页面
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageWords("photos.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            
        }
    }



    #region 获取自定义页
    public string PhotoList3(int Textlenth, int Pic_width, int Pic_height)
    {

        // Rows per page come from the photo_class_pageItems app setting. It must be a positive
        // integer because it divides the count below.
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["photo_class_pageItems"].ToString());
        current_view_page = 1; //当前页数
        //获取记录集的总页数
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        try
        {
            // No filter here, so every photo counts toward the page total.
            SqlCommand Lt_SqlCommand = new SqlCommand("select count(photoid) as totalNo from Lt_photo_data", Conn);
            SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.Read())
            {
                RecordCount = int.Parse(sql数据读取Reader["totalNo"].ToString());    //获取记录总数
            }
            else
            {
                RecordCount = 0;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            // This is ceiling division. For example, 41 photos at 20 per page give 41 / 20 = 2
            // with a remainder, so PageCount = 3.
            if ((RecordCount % PageSize) == 0)
            {
                PageCount = RecordCount / PageSize;
                //计算总页数
            }
            else
            {
                PageCount = (RecordCount / PageSize) + 1;
                //计算总页数
            }
            //获取page值，如果不存在或page不是数字类型，则将current_view_page设置为1；
            if (Request.QueryString["page"] != null)
            {
                // Only a Check_Integer result other than "0" lets the raw page text be converted;
                // otherwise page 1 stays.
                if (System_object.Check_Integer(Request.QueryString["page"]) != "0")
                {
                    current_view_page = Convert.ToInt32(Request.QueryString["page"]);
                }
            }
            //当前页数大于总页数时，跳转到首页
            if (PageCount < current_view_page && current_view_page > 1)
            {
                Conn.Close();
                Conn = null;
                // Response.Redirect ends the request. With no photos PageCount is 0, and page 1 shows
                // the empty list.
                Response.Redirect("/");
            }
            //数据库查询
            string StrList = null;
            // Second_DataBind opens its own connection, so two connections are open while the list
            // is built.
            StrList = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
            //绑定分页导航
            ProductsPageLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "photos.aspx?", "Pre", "Next");
            Conn.Close();
            Conn = null;
            return StrList;
        }
        finally
        {
            // An exception on the way still gives the connection back.
            if (Conn != null) { Conn.Close(); Conn = null; }
        }
    }

    /// <summary>
    /// Uses the same template and paging scheme as the product list, but over Lt_photo_data keyed
    /// by photoid. Each row fills $_item1 with an image link, $_item2 with a title link and $_item3
    /// with shortened text. There is no price placeholder.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string StrTemp;
        string StrTemp1 = null;
        string sqlpice = null;
        string sqlremark = null;
        string StrList = null;
        string Str_article = null;
        string StrLen = null;
        string StrEnd = null;
        string temp_string = null;
        SqlConnection thisConnection = null;

        try
        {
            #region 调用存储过程
            thisConnection = new SqlConnection(Conn_class.Return_Conn());
            thisConnection.Open();
            // The stored procedure receives the page number, page size, table, key column and
            // where clause; only the first result table is read.
            SqlDataAdapter adapter2 = new SqlDataAdapter("prodcu_PageList", thisConnection);
            adapter2.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter2.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            adapter2.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            adapter2.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_photo_data");
            adapter2.SelectCommand.Parameters.AddWithValue("@Tbid", "photoid");
            adapter2.SelectCommand.Parameters.AddWithValue("@Where", "");
            DataSet ds = new DataSet();
            adapter2.Fill(ds);


            #endregion

            if (ds != null)
            {
                //读出数据
                temp_string = System_object.ReadFile(Server.MapPath(@"~/template/PhotoList2.html"));
                // Template split at the <!--<1--> and <!--1>--> markers into the repeated block,
                // the text before it and the text after it.
                Str_article = "<!--<1-->" + System_object.GetsubString(temp_string, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                StrLen = System_object.GetPreString(temp_string, "<!--<1-->");
                StrEnd = System_object.GetEndString(temp_string, "<!--1>-->");
                for (int i = ds.Tables[0].Rows.Count, rowi = 0; rowi < i; rowi++)
                {
                    StrTemp1 = Str_article;
                    DataRow dr = ds.Tables[0].Rows[rowi];

                    //图片
                    sqlpice = dr["photo_image1"].ToString().Trim();
                    //简介
                    sqlremark = Regex.Replace(dr["photo_content"].ToString(), @"<[^>]*>", "");
                    if (sqlremark.Length > lenth)
                    {
                        sqlremark = sqlremark.Substring(0, lenth);
                    }

                    StrTemp = "<a href=\"photo.aspx?id=" + dr["photoid"].ToString() + "\" title=\"" + dr["photo_title"].ToString().Trim() + "\"><img class=\"Lt_photoico\" src=\"" + sqlpice + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["photo_title"].ToString().Trim() + "\" /></a>";
                    StrTemp1 = StrTemp1.Replace("$_item1", StrTemp);
                    StrTemp1 = StrTemp1.Replace("$_item2", "<a href=\"photo.aspx?id=" + dr["photoid"].ToString() + "\" title=\"" + dr["photo_title"].ToString().Trim() + "\">" + dr["photo_title"].ToString().Trim() + "</a>");
                    StrTemp1 = StrTemp1.Replace("$_item3", sqlremark);


                    StrList = StrList + StrTemp1 + ""; //整列表
                }
            }
            thisConnection.Close();
            thisConnection = null;
            // With no rows StrList is null, so ?? keeps the Replace calls from throwing. The
            // result is then prefix + rows + suffix.
            StrList = (StrList ?? "").Replace("<!--<1-->", "");
            StrList = StrList.Replace("<!--1>-->", "");
            StrList = StrList.Replace("\r\n", "");

            StrList = StrLen + StrList + StrEnd;
        }
        catch (Exception e)
        {
            // Any failure while paging or reading the template closes the connection and returns null.
            if (thisConnection != null) thisConnection.Close();
            StrList = null;
        }
        return StrList;
    }



    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// Renders each photo type, in photo_typeorder, into block 1 of PhotoClass.html, with $_item1
    /// as a link to photo_class.aspx. The result is the text before the block, the filled copies
    /// and the text after it, or an empty string on any failure.
    /// </summary>
    public string PhotoClass(int itemsBr, string StrBr)
    {
        string StrList = null;
        string StrList1 = null;
        string StrList2 = null;
        string temp_string;
        string Str_article;
        string StrLen;
        int items = 0;
        try
        {
            #region info
            temp_string = System_object.ReadFile(Server.MapPath(@"~/template/PhotoClass.html"));
            StrLen = System_object.GetPreString(temp_string, "<!--<1-->");
            StrList2 = System_object.GetEndString(temp_string, "<!--1>-->");
            Str_article = "<!--<1-->" + System_object.GetsubString(temp_string, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            #endregion
            #region 导航

            StrList1 = null;
            items = 0;
            // A single connection is enough because there is only one reader here.
            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_photo_type order by photo_typeorder ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {

                items += 1;
                StrList1 = StrList1 + Str_article.Replace("$_item1", "<a href=\"photo_class.aspx?id=" + sql数据读取Reader_["ptypeid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader_["photo_type"].ToString().Trim() + "\">" + sql数据读取Reader_["photo_type"].ToString().Trim() + "</a>");
                // The counter is never reset, so breaks land on each multiple of itemsBr; with
                // itemsBr 4 they come after links 4, 8 and 12. A zero itemsBr makes the modulo
                // throw, which gives an empty result.
                if (items >= itemsBr)
                {
                    if (items % itemsBr == 0 && StrBr != "")
                    {
                        StrList1 = StrList1 + StrBr + "\r";
                    }
                }
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;

            #endregion
            temp_string = temp_string.Replace("<!--<1-->", "");
            temp_string = temp_string.Replace("<!--1>-->", "");
            temp_string = temp_string.Replace("\r\n", "");



            // The filled copies are joined as they are, their block markers included, between the
            // text before and after the block.
            StrList = StrLen + StrList1 + StrList2; //整列表

        }
        catch (Exception)
        {
            // Any failure gives an empty type list.
            StrList = "";
        }
        return StrList;
    }
    #endregion


    /// <summary>
    /// 输出新闻列表,无来源
    /// </summary>
    /// <param name="classid">分类ID</param>
    /// <param name="noclassid">去所指定的分类</param>
    /// <param name="showItem">记录数量</param>
    /// <returns>新闻列表</returns>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Works like NewsPro1Col on the product class page, except that noclassid is placed inside
        // not in(...), so it may hold several ids: "3,5" becomes classid not in(3,5).
        string sqlstr = null;
        string sqlrecord = null;
        string Str_article;
        string StrList = null;
        string StrTemp1 = null;
        string StrTemp = null;
        bool getNoClassId = false;
        string[] temp_strings1;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                getNoClassId = true;//去特殊项
            }
            if (showItem > 0)
            {
                // A showItem of zero or less leaves out the TOP clause, so every matching article
                // is listed.
                sqlrecord = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (getNoClassId)
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (getNoClassId)
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }


                else
                {
                    sqlstr = "select " + sqlrecord + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
            }
            temp_strings1 = Conn_class.getTemplate(Server.MapPath(@"~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sqlstr, Conn);
            // Reads rows newest first; each one fills a fresh copy of the row block from element 1
            // of the template.
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                StrTemp1 = temp_strings1[1];
                StrTemp1 = StrTemp1.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // Uses an image link when image_title is not "0" and article_image1 is non-blank;
                // otherwise it uses a title link.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    StrTemp = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    StrTemp1 = StrTemp1.Replace("$_item1", StrTemp);
                }
                else
                {
                    StrTemp1 = StrTemp1.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }

                StrList = StrList + StrTemp1 + "\r"; //整列表
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            Conn.Close();
            Conn = null;


            // The row block in the full template is replaced by the joined rows. With no rows the
            // block is removed.
            temp_strings1[0] = temp_strings1[0].Replace(temp_strings1[1], StrList);
            Str_article = temp_strings1[0];
        }

        catch (Exception)
        {
            // Any failure returns an empty string.
            Str_article = "";
        }

        return Str_article;
    }
}
