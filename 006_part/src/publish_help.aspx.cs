using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

 
public partial class publish_help : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] WebPageKeyWords, pageWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;
    public string classid;
    public int RecordCount, PageCount, CurrentPage, i, PageSize, current_view_page;   
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so WebPageKeyWords stays null on postbacks.
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }
   
    //**********获取广告代码**********
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    //****************文章列表1列div输出***************
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        try
        {
            string  sqlwhere = null, singleArticle = null, ArticleListCells = null, ArticleImg = null, SqlStr = null;
            bool exitnoclass = false;
            string[] NewsModArray;
        
            // noclassid goes verbatim inside NOT IN(...), so it is expected to be a
            // comma-separated id list such as "4,7".
            if (noclassid != "" && noclassid != null)
            {
                exitnoclass = true;
            }
            // A showItem of zero or less leaves sqlwhere null, which concatenates as nothing:
            // classid "3" with showItem 5 gives "select  top 5 * from ... where classid=3 ...",
            // and with showItem 0 it gives "select * from ... where classid=3 ...".
            if (showItem > 0)
            {
                sqlwhere = " top " + showItem + " ";
            }
            if (classid == "" || classid == null)
            {
                if (exitnoclass)
                {
                    SqlStr = "select " + sqlwhere + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlStr = "select " + sqlwhere + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (exitnoclass)
                {
                    SqlStr = "select " + sqlwhere + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    SqlStr = "select " + sqlwhere + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }

            }
            NewsModArray = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand(SqlStr, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                singleArticle = NewsModArray[1];
                //替换"$_item2"
                singleArticle = singleArticle.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                //替换"$_item1"
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    ArticleImg = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    singleArticle = singleArticle.Replace("$_item1", ArticleImg);
                }
                else
                {
                    singleArticle = singleArticle.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                ArticleListCells = ArticleListCells + singleArticle + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // With no rows ArticleListCells is still null, and String.Replace with a null new
            // value removes the fragment, leaving the template without any list items.
            NewsModArray[0] = NewsModArray[0].Replace(NewsModArray[1], ArticleListCells);
            return NewsModArray[0];
        }
        catch (Exception)
        {
            return "";
        }
    }
    /// <summary>
    /// Lists every article of one class as links inside help_class.html, with the block between the
    /// "&lt;!--&lt;2--&gt;" and "&lt;!--2&gt;--&gt;" markers (markers included) repeated per row.
    /// </summary>
    public string HelpClass2Col(int classid, int itemsBr, string StrBr)
    {
        
        int ItemsCount = 0;
        string MainBodyStr = null, first_SplitStr = null, end_SplitStr = null, InforCate;
        string InforCateMod = System_object.ReadFile(Server.MapPath("~/template/help_class.html"));
        first_SplitStr = System_object.GetPreString(InforCateMod, "<!--<2-->");
        end_SplitStr = System_object.GetEndString(InforCateMod, "<!--2>-->");
        string InforSingleCate = "<!--<2-->" + System_object.GetsubString(InforCateMod, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
        
       
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand = new SqlCommand("select * from Lt_article_data where classid=" + classid + "", Conn_);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
            ItemsCount = ItemsCount + 1;
            MainBodyStr = MainBodyStr + InforSingleCate.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString().Trim() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
            // StrBr is appended after every itemsBr-th link: itemsBr 3 puts it after links 3, 6, 9
            // and so on. An itemsBr of 0 makes the modulo throw DivideByZeroException on the first
            // row, and this method has no catch.
            if (ItemsCount >= itemsBr && ItemsCount % itemsBr == 0 && StrBr != "")
            {
                MainBodyStr = MainBodyStr + StrBr + "\r";
            }
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn_.Close();
        Conn_ = null;
        // With no rows MainBodyStr is null, so only the text around the markers is returned.
        InforCate =first_SplitStr + MainBodyStr + end_SplitStr;
        return InforCate;
       
    }
}
