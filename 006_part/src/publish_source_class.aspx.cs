/*
 * Renders a paged download list for one source category, a two-level category menu and an article
 * list, all from HTML templates. Page_Load reads the category from the "id" query value into the
 * classid field and overrides the page's title, keywords and description from Lt_source_class.
 * SourceList1 relies on that field: it counts the category's rows, derives the page count,
 * validates the "page" query value, then calls Second_DataBind, which gets one page of rows from
 * the prodcu_PageList stored procedure, and finally fills the pager label. SourceClass runs a
 * child-class query inside its loop over parent classes. NewsPro1Col builds a flat list over
 * Lt_article_data_view.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

public partial class publish_source_class : System.Web.UI.Page 
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    public int RecordCount = 0;
    public int PageCount = 0;
    public int CurrentPage = 0;
    public int i = 0;
    public int PageSize;
    public int current_view_page = 0;
    public string classid;
    protected void Page_Load(object sender, EventArgs e) 
    {
        if (!IsPostBack)
		{
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The checked id is stored in the classid field, which SourceList1,
                // Second_DataBind and the pager name reuse later in the same request. Without an
                // id the field stays null and the queries receive DBNull.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where classid=@classid",Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    // Slots 0, 4 and 3 of the site-wide array receive the category's name,
                    // keywords and description. When no row matches, the defaults from
                    // WebPageKeyWords() stay in place.
                    WebPageKeyWords[0] = sql数据读取Reader["class_name"].ToString().Trim();
                    WebPageKeyWords[4] = sql数据读取Reader["page_keywords"].ToString().Trim();
                    WebPageKeyWords[3] = sql数据读取Reader["page_description"].ToString().Trim();
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
       }
	}
    
    public string SourceList1 (int Textlenth,int Pic_width,int Pic_height)
    {
        // The page size comes from the source_class_pageItems application setting and is also kept
        // in the PageSize field for Second_DataBind and the pager.
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["source_class_pageItems"].ToString());
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        Lt_SqlCommand = new SqlCommand("select count(sourceid) as totalNo from Lt_source_data where classid=@classid",Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read())
        {
            RecordCount = int.Parse(sql数据读取Reader["totalNo"].ToString());
         }
        else
        {
            RecordCount = 0;
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        // PageCount is RecordCount / PageSize rounded up: 25 records at 10 per page leave
        // remainder 5, giving 3 pages, while 20 records give exactly 2. An empty category gives 0
        // pages.
        if ((RecordCount % PageSize) == 0)
	    {
	         PageCount = RecordCount / PageSize;
	    }
	    else  if ((RecordCount % PageSize) != 0)
	    {
	        PageCount = RecordCount / PageSize + 1;
	    }
	    if (Request.QueryString["page"] != null)
        {
            // When Check_Integer yields "0" the default page 1 is kept. Otherwise the raw query
            // value is parsed with Convert.ToInt32.
            if (System_object.Check_Integer(Request.QueryString["page"]) != "0")
            {
                current_view_page = Convert.ToInt32(Request.QueryString["page"]);
            }
        }
        if (PageCount < current_view_page && current_view_page > 1)
        {
            // A page past the last redirects to the site root; an empty category shows page 1.
            // Response.Redirect ends the request here.
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
            
        }
        // Second_DataBind opens its own connection. Conn from the count query stays open until
        // after the pager is built.
        string Rtnstr = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height); //调用List
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "source_class_" + classid + "", "Pre", "Next");
        Conn.Close();
        Conn = null;
        return Rtnstr;

    }
     /// <summary>
     /// Requests page current_page_ of the Lt_source_data rows matching "classid=&lt;field&gt;"
     /// from prodcu_PageList. It then fills the &lt;!--&lt;1--&gt;…&lt;!--1&gt;--&gt; block of
     /// SourceList1.html once per row and wraps the result in the template text before and after
     /// that block. Any exception gives null instead of markup.
     /// </summary>
     public string Second_DataBind( int PageSize,  int current_page_ , int  lenth , int Pic_width , int Pic_height )
     {
        string Rtnstr=null;
        string img = null;
        string imgUrl = null;
        string Contentstr = null;
        string temp = null;
        string pre = null;
        string end = null;
        try
        {
            SqlConnection conn = new SqlConnection(Conn_class.Return_Conn());
            conn.Open();
            SqlDataAdapter sda = new SqlDataAdapter("prodcu_PageList", conn);
            sda.SelectCommand.CommandType = CommandType.StoredProcedure;
            sda.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);                             //页码
            sda.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);                          //每页行数
            sda.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_source_data");                            //表名
            sda.SelectCommand.Parameters.AddWithValue("@Tbid", "sourceid");
            sda.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid +"");
            DataSet ds = new DataSet();
            sda.Fill(ds);
            if (ds != null)
            {
                string Temp_Array = System_object.ReadFile(Server.MapPath("~/template/SourceList1.html"));
                string DataClass = "<!--<1-->" + System_object.GetsubString(Temp_Array, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                pre = System_object.GetPreString(Temp_Array, "<!--<1-->");
                end = System_object.GetEndString(Temp_Array, "<!--1>-->");
                // Only the first result set returned by the procedure is read.
                int rowcount = ds.Tables[0].Rows.Count;
                for (int i = 0; i < rowcount; i++)
                {
                    temp = DataClass;
                    DataRow dr = ds.Tables[0].Rows[i];
                    // Rows with an empty source_image1 show the fixed demo image instead.
                    if (dr["source_image1"].ToString().Trim() != "")
                    {
                        imgUrl = dr["source_image1"].ToString().Trim();
                    }
                    else
                    {
                        imgUrl = "/product/images/source_demo.gif";
                    }
                    // Every <...> run is removed before the cut, so lenth counts visible
                    // characters only. For example, lenth 5 on "<b>Hello</b> world" strips to
                    // "Hello world" and keeps "Hello". A negative lenth keeps the whole text.
                    Contentstr = Regex.Replace(dr["source_content"].ToString(), "<[^>]*>", "");
                    if (lenth >= 0 && Contentstr.Length > lenth)
                    {
                        Contentstr = Contentstr.Substring(0, lenth);
                    }
                    img = "<a href=\"/html/source_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\"><img src=\"" + imgUrl + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["source_title"].ToString().Trim() + "\" /></a>";
                    temp = temp.Replace("$_item1", img);
                    temp = temp.Replace("$_item2", "<a href=\"/html/source_" + dr["sourceid"].ToString() + ".html\" title=\"" + dr["source_title"].ToString().Trim() + "\">" + dr["source_title"].ToString().Trim() + "</a>");
                    temp = temp.Replace("$_item3", Contentstr);
                    // $_item4 links to downfile.aspx with the row's source_image2 value passed as
                    // fp.
                    temp = temp.Replace("$_item4", "[<a href=\"/downfile.aspx?fp=" + dr["source_image2"].ToString() + "\">DownLoad</a>]");
                    Rtnstr = Rtnstr + temp;
                }
            }
            conn.Close();
            conn = null;
            Rtnstr = (Rtnstr ?? "").Replace("<!--<1-->", "");
            Rtnstr = Rtnstr.Replace("<!--1>-->", "");
            Rtnstr = Rtnstr.Replace("\r\n", "");
            // With no rows Rtnstr is null, and the list is then empty.
            return pre + Rtnstr + end;
        }
        catch
        {
            return null;
        }
      }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// For each top-level source class, a copy of the &lt;!--&lt;1--&gt; block gets the catalog
    /// link in $_item0. A second query then lists that class's children into copies of the
    /// &lt;!--&lt;2--&gt; block, adding a non-empty StrBr after every itemsBr-th child. The joined
    /// children replace the single child block inside that class's copy. The pieces are
    /// concatenated, stripped of markers and CRLF pairs, and wrapped in the template's outer text.
    /// </summary>
    public string SourceClass(int itemsBr, string StrBr)
    {
        string pub = null;
        string Tempstr = null;
        string Rtnstr = null;
        // This local shadows the classid field, so the child query uses each parent row's id
        // rather than the page's category.
        string classid = null;
        string pre = null;
        string end = null;
        int k = 0;
        try
        {
            string Temp_Array = System_object.ReadFile(Server.MapPath("~/template/SourceClass.html"));
            pre = System_object.GetPreString(Temp_Array, "<!--<1-->");
            end = System_object.GetEndString(Temp_Array, "<!--1>-->");
            string Class_clss = "<!--<1-->" + System_object.GetsubString(Temp_Array, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            string Data_clss = "<!--<2-->" + System_object.GetsubString(Temp_Array, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where parentid=0 order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                pub = null;
                classid = sql数据读取Reader["classid"].ToString().Trim();
                Tempstr = Class_clss.Replace("$_item0", "<a href=\"/html/source_catalog_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                k = 0;
                // The parent reader is still open on Conn, so the children are read over a
                // separate connection that is opened and closed once per parent.
                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_source_class where parentid=" + classid + " order by class_order ASC", Conn_);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                while (sql数据读取Reader_.Read())
                {
                    k++;
                    pub = pub + Data_clss.Replace("$_item1", "<a href=\"/html/source_class_" + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                    if (k >= itemsBr)
                    {
                        if ((k % itemsBr) == 0)
                        {
                            if (StrBr != "")
                            {
                                pub = pub + StrBr + "\r";
                            }
                        }
                    }
                }
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;
                // With no children, pub is null, which String.Replace treats as empty, so that
                // parent appears with an empty child area.
                Rtnstr = Rtnstr + Tempstr.Replace(Data_clss, pub);
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            Rtnstr = (Rtnstr ?? "").Replace("<!--<1-->", "");
            Rtnstr = Rtnstr.Replace("<!--1>-->", "");
            Rtnstr = Rtnstr.Replace("\r\n", "");
            Rtnstr = Rtnstr.Replace("<!--<2-->", "");
            Rtnstr = Rtnstr.Replace("<!--2>-->", "");
            Rtnstr = Rtnstr.Replace("\r\n", ""); 
            return pre + Rtnstr + end;
        }
        catch (Exception)
        {
            // Connections are nulled after each normal close, so this catch only closes those the
            // failure left referenced before returning null.
            if (sql数据读取Reader_ != null) sql数据读取Reader_.Close();
            if (Conn_ != null) { Conn_.Close(); Conn_ = null; }
            if (sql数据读取Reader != null) sql数据读取Reader.Close();
            if (Conn != null) { Conn.Close(); Conn = null; }
            return null;
        }
    }
    /// <summary>
    /// Builds the same kind of query and fills the template the same way as the forum list, but
    /// over Lt_article_data_view ordered by articleid and using NewsPro1Col.html. The classid
    /// parameter here is not the page's field. Errors return an empty string.
    /// </summary>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string strTemp = null;
        string top = null;
        string Tempstr = null;
        string strList = null;
        string img = null;
        bool Is_noclassid = false;
        try 
        {
            if (noclassid != "" && noclassid != null)
            {
                Is_noclassid = true; //有不扩展的分类
            }

            if (showItem > 0)
            {
                top = " top " + showItem + " ";
            }

            if (classid == "" || classid== null) //如果没有ID,显示细分类的扩展
            {
                if (Is_noclassid == false)
                {
                    strTemp = "select " + top + "* from Lt_article_data_view order by articleid desc";
                }
                else
                {
                    strTemp = "select " + top + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
            }
            else
            {
                if (Is_noclassid == false)
                {
                    strTemp = "select " + top + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
                else
                {
                    strTemp = "select " + top + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
            }
            string[] Temp_Array = new string[8];
            Temp_Array = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(strTemp, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Tempstr = Temp_Array[1];
                Tempstr = Tempstr.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // When image_title is not "0" and article_image1 is non-empty, $_item1 becomes an
                // image link scaled to Pic_width. Otherwise it becomes a text link to the article
                // title.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    img = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    Tempstr = Tempstr.Replace("$_item1", img);
                }
                else
                {
                    Tempstr = Tempstr.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                strList = strList + Tempstr + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The row block in the full template is replaced by all the rendered rows. A null
            // strList, meaning no rows, removes the block.
            Temp_Array[0] = Temp_Array[0].Replace(Temp_Array[1], strList);
            return Temp_Array[0];
        }
        catch (Exception)
        {
            return "";
        }
    }
}
