/*
 * Renders a video category page: Page_Load runs on the first request only, where it reads the "id"
 * query value, loads that category's title, keywords and description into WebPageKeyWords, and
 * builds classidData from the category and its direct children. VideoList1 relies on the classid
 * and classidData fields set there. It counts the matching videos, works out the page count,
 * checks the "page" query value, and calls Second_DataBind to fill the VideoList1.html template
 * through a paging stored procedure. VideoClass builds a two-level category menu from
 * VideoClass.html, and NewsPro1Col builds an article list from NewsPro1Col.html. Each of those
 * methods reads its own template and opens its own connections.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Data.SqlClient;
using System.Text.RegularExpressions;


public partial class publish_video_catalog : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// Holds the array returned by Conn_class; Page_Load overwrites index 0 with the category
    /// title, index 4 with its keywords and index 5 with its description.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// classid holds the Check_Integer result for the "id" query value; classidData is the
    /// comma-separated id list placed inside the IN clauses of VideoList1 and Second_DataBind.
    /// </summary>
    public string classid;
    public string classidData;
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int i;
    public int PageSize;
    public int current_view_page;

    protected void Page_Load(object sender, EventArgs e)
    {
        // On postbacks, WebPageKeyWords, classid and classidData are left unassigned.
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            // A missing or empty id skips all category loading, so classidData stays null.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                classid = (System_object.Check_Integer(Request.QueryString["id"].ToString()));

                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where classid=@classid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is used; when none matches, the keyword array keeps
                // the site defaults.
                if (sql数据读取Reader.Read())
                {

                    // The title falls back to class_name when page_title is blank, but keywords
                    // and description are only replaced when the row has non-blank values.
                    if (sql数据读取Reader["page_title"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["page_title"].ToString().Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["class_name"].ToString().Trim();
                    }
                    if (sql数据读取Reader["page_keywords"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[4] = sql数据读取Reader["page_keywords"].ToString().Trim();
                    }
                    if (sql数据读取Reader["page_description"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[5] = sql数据读取Reader["page_description"].ToString().Trim();
                    }
                }
                sql数据读取Reader.Close(); Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;


                classidData = "0,";
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=@classid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    classidData += sql数据读取Reader["classid"].ToString().Trim() + ",";
                }
                sql数据读取Reader.Close(); Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                classidData += classid;

            }
        }
    }
    public string VideoList1(int Textlenth, int Pic_width, int Pic_height)
    {

        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["video_class_pageItems"].ToString());
        current_view_page = 1;   //默认当前浏览的页数 = 1

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand Cmd = new SqlCommand("select count(sourceid) as totalNo from Lt_video_data where classid in(" + classidData + ")", Conn);
        SqlDataReader Sdr = Cmd.ExecuteReader();

        // A COUNT query returns one row, so RecordCount normally comes from it; the else branch
        // only covers an empty result.
        if (Sdr.Read())
        {
            RecordCount = int.Parse(Sdr["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }

        Sdr.Close(); Cmd.Dispose();

        // Ceiling division: 25 records with PageSize 10 gives 2 plus 1 = 3 pages, 20 gives exactly
        // 2, and 0 records gives 0 pages.
        if (this.RecordCount % this.PageSize == 0) this.PageCount = this.RecordCount / this.PageSize;
        else this.PageCount = this.RecordCount / this.PageSize + 1;

        // The page number is taken only when Check_Integer on it does not return "0"; otherwise
        // page 1 stays.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // Page 1 is always allowed, so an empty category (PageCount 0) still renders. Any higher
        // page beyond PageCount redirects to the site root, and Response.Redirect ends the
        // response here.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }

        // Second_DataBind opens its own connection, while Conn stays open until after the pager is
        // built.
        string myreturn = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);


        // The pager links are built on "video_catalog_" plus the category id.
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "video_catalog_" + classid, "Pre", "Next");

        Conn.Close();
        Conn = null;
        return myreturn;
    }
    /// <summary>
    /// Calls the prodcu_PageList stored procedure with the page number, page size, table, id column
    /// and a where clause built from classidData. It then splits VideoList1.html at the
    /// &lt;!--&lt;1--&gt; and &lt;!--1&gt;--&gt; markers: the text before is the header, the text
    /// between is repeated per row, and the text after is the footer. Any exception makes it return
    /// null.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string content = null;
        string TempStr = null;
        string tp = null;
        string TpNew = null;
        string ReTemp = null;
        string ReTempFoot = null;


        try
        {
            SqlConnection Sqx连接Coon = new SqlConnection(Conn_class.Return_Conn());
            Sqx连接Coon.Open();

            SqlDataAdapter Adp = new SqlDataAdapter("prodcu_PageList", Sqx连接Coon);
            Adp.SelectCommand.CommandType = CommandType.StoredProcedure;

            // 增加参数          
            Adp.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            Adp.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            Adp.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_video_data");
            Adp.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
            Adp.SelectCommand.Parameters.AddWithValue("@Where", "classid in(" + classidData + ")");

            DataSet DSet = new DataSet();
            Adp.Fill(DSet);
            if (DSet != null)
            {
                string Readversion = System_object.ReadFile(Server.MapPath("~/template/VideoList1.html"));

                tp = "<!--<1-->" + System_object.GetsubString(Readversion, "<!--<1-->", "<!--1>-->") + "<!--1>-->";													
				// ReTempFoot receives the text before the opening marker and is emitted first;
				// ReTemp receives the text after the closing marker and is emitted last.
				ReTempFoot = System_object.GetPreString(Readversion, "<!--<1-->");
				ReTemp = System_object.GetEndString(Readversion, "<!--1>-->"); 

                int jj = DSet.Tables[0].Rows.Count;
                for (int i = 0; i < jj; i++)
                {
                    TpNew = tp;
                    DataRow dr = DSet.Tables[0].Rows[i];
                    string showPic = null;
                    // Image paths of two characters or fewer are treated as absent and replaced by
                    // the demo icon.
                    if (dr["source_image1"].ToString().Trim().Length > 2)
                    {
                        showPic = dr["source_image1"].ToString().Trim();
                    }
                    else
                    {
                        showPic = "/video/ico/product_demo.gif";                        
                    }

                    //去掉所有的html元素，
                    string MetaShow = System.Text.RegularExpressions.Regex.Replace(dr["source_content"].ToString(), "<[^>]*>", "");
                    // The length test uses the raw content with tags, but the cut applies to the
                    // stripped text; Math.Min keeps Substring in range. E.g. lenth 50 and 80 raw
                    // characters stripping to 40 keeps all 40.
                    if (dr["source_content"].ToString().Length > lenth)
                    {
                        MetaShow = MetaShow.Substring(0, Math.Min(lenth, MetaShow.Length));
                    }
                    string PicTemp = "<a href=\"/html/video_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\"><img src=\"" + showPic + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["source_title"].ToString().Trim() + "\" /></a>";
                    // $_item1 gets the linked thumbnail, $_item2 the linked title and $_item3 the
                    // plain text excerpt.
                    TpNew = TpNew.Replace("$_item1", PicTemp);
                    TpNew = TpNew.Replace("$_item2", "<a href=\"/html/video_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\">" + dr["source_title"].ToString().Trim() + "</a>");
                    TpNew = TpNew.Replace("$_item3", MetaShow);

                    // Concatenating onto a null string starts the accumulation, so no initial
                    // empty string is needed.
                    TempStr += TpNew;                  

                }
                    
            }
            Sqx连接Coon.Close();
            Sqx连接Coon = null;
						
			// With zero rows, TempStr is still null, hence the ?? "" before the marker and
			// line-break removal.
			TempStr = (TempStr ?? "").Replace("<!--<1-->", "");
            TempStr = TempStr.Replace("<!--1>-->", "");
            TempStr = TempStr.Replace("\r\n", "");

            content = ReTempFoot + TempStr + ReTemp;				
        }
        catch (Exception)
        {
            content = null;
        	
        }
        return content;
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// Renders each top-level category (parentid 0, by class_order) with template block 1, linking
    /// to video_catalog_{id}_1.html. Inside it, each child is rendered with block 2, linking to
    /// video_class_{id}_1.html. After every itemsBr-th child, StrBr is inserted. Any exception
    /// yields an empty string.
    /// </summary>
    public string VideoClass(int itemsBr, string StrBr)
    {
        string reValue = null;
        string ClassTemp = null;
        string newstemplate = null;
        string newstemplateNew = null;

        string TempItem = null;
        string ClassItem = null;
        string LeftClass1 = null;
        string LeftClassNext = null;


        string strClassAll = null;
        int row = 0;


        try
        {
            string LtPictureTemp = System_object.ReadFile(Server.MapPath("~/template/VideoClass.html"));


            LeftClass1 = System_object.GetPreString(LtPictureTemp, "<!--<1-->");
            LeftClassNext = System_object.GetEndString(LtPictureTemp, "<!--1>-->");

            newstemplate = "<!--<1-->" + System_object.GetsubString(LtPictureTemp, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            newstemplateNew = "<!--<2-->" + System_object.GetsubString(LtPictureTemp, "<!--<2-->", "<!--2>-->") + "<!--2>-->";


            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_video_class where parentid=0 order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                TempItem = null;
                ClassTemp = sql数据读取Reader["classid"].ToString().Trim();
                ClassItem = newstemplate.Replace("$_item0", "<a href=\"/html/video_catalog_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");

                row = 0;

                // The children query uses a second connection because the outer reader is still
                // open on Conn.
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_video_class where parentid=@parentid order by class_order ASC", Conn_);
                Lt_SqlCommand_.Parameters.AddWithValue("@parentid", ClassTemp);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                while (sql数据读取Reader_.Read())
                {
                    row++;
                    TempItem += newstemplateNew.Replace("$_item1", "<a href=\"/html/video_class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");

                    // Example: itemsBr 3 puts StrBr after the 3rd, 6th and later multiples; an
                    // empty StrBr disables this. An itemsBr of zero makes the modulo throw, and
                    // the catch then returns "".
                    if (row >= itemsBr && row % itemsBr == 0 && StrBr != "")
                    {
                        // The appended "\r" alone is not matched by the later "\r\n" removal, so
                        // it survives.
                        TempItem = TempItem + StrBr + "\r";
                    }
                }
                sql数据读取Reader_.Close(); Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;

                // For a category with no children, TempItem is null, and String.Replace with a
                // null replacement removes the block-2 text.
                strClassAll = strClassAll + ClassItem.Replace(newstemplateNew, TempItem);

            }
            sql数据读取Reader.Close(); Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            

            strClassAll  = (strClassAll ?? "").Replace("<!--<1-->", "");
            strClassAll  = strClassAll.Replace("<!--1>-->", "");
            strClassAll  = strClassAll.Replace("\r\n", "");

            strClassAll = strClassAll.Replace("<!--<2-->", "");
            strClassAll = strClassAll.Replace("<!--2>-->", "");
            strClassAll = strClassAll.Replace("\r\n", "");


            reValue = LeftClass1 + strClassAll + LeftClassNext;

        }
        catch (Exception)
        {
            reValue = "";
        }
        return reValue;
    }
    /// <summary>
    /// Lists rows from Lt_article_data_view, newest articleid first, optionally limited to showItem
    /// rows. The list is filtered by classid and by the comma-separated noclassid list, which is
    /// inserted directly into NOT IN. The classid parameter hides the field of the same name.
    /// Errors yield an empty string.
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string myreturn = null;
        string SqlString = null;
        string classNumber = null;
        string LtArticleListTemp = null;

        string temp = null;
        string temp1 = null;

        bool hasNoClassid = false;

        try
        {
            if (noclassid != "" && noclassid != null)
            {
                hasNoClassid = true;
            }


            #region 组合sql语法
            // With showItem at 0 or below, classNumber stays null and the query becomes "select *
            // ..." with no limit; showItem 5 gives "select  top 5 * ...".
            if (showItem > 0)
            {
                classNumber = " top " + showItem + " ";
            }


            if (classid == null || classid == "")
            {

                if (hasNoClassid)
                {
                    SqlString = "select " + classNumber + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlString = "select " + classNumber + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (hasNoClassid)
                {
                    SqlString = "select " + classNumber + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlString = "select " + classNumber + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
            }

            #endregion


            //模版分解加载参数
            string[] Arraytemp;
            // Element 0 is used as the whole template and element 1 as the item text repeated for
            // each row.
            Arraytemp = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"),1);

            //数据加载
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(SqlString, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                LtArticleListTemp = Arraytemp[1];
                LtArticleListTemp = LtArticleListTemp.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                
                // An image link replaces $_item1 only when image_title is not "0" and
                // article_image1 is non-blank; otherwise a linked title is used.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    temp1 = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    LtArticleListTemp = LtArticleListTemp.Replace("$_item1", temp1);
                }
                else
                {
                    LtArticleListTemp = LtArticleListTemp.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                temp += LtArticleListTemp + "\r";

            }
            sql数据读取Reader.Close(); Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // The item text inside the full template is swapped for the accumulated rows; with no
            // rows, temp is null and the item text is simply removed.
            Arraytemp[0] = Arraytemp[0].Replace(Arraytemp[1],temp);
            myreturn = Arraytemp[0];

        }
        catch (Exception)
        {
            myreturn = "";
        }

        return myreturn;
    }
}
