using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class HelpPage : System.Web.UI.Page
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
    public string classid;
    public int RecordCount;
    public int PageCount;
    public int CurrentPage;
    public int ItemIndex;
    public int PageSize;
    public int current_view_page;

    protected void Page_Load(object sender, EventArgs e)
    {
       
        // These are set only on the first request. A postback builds a new page object, so
        // WebPageKeyWords stays null then.
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageWords("help.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            

        }
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// Returns the newest articles as HTML. classid limits the list to one class, and noclassid is
    /// a comma list placed inside not in(...). If showItem is 0 or less, SQLtop stays null, the
    /// concatenation adds nothing and every row is returned. For example, showItem 5 with no
    /// classes gives "select  top 5 * from Lt_article_data_view order by articleid desc".
    /// </summary>
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width) //No page, Date
    {
        string SQL_article = null;
        string SQLtop = null;
        string StrDemo = null;
        string strImgHtml = null;
        bool NoBool = false;

        // An empty noclassid and a null noclassid are treated the same: no classes are excluded.
        if (noclassid != "" && noclassid != null)
        {
            NoBool = true;
        }

        if (showItem > 0)
        {
            SQLtop = " top " + showItem + " ";
        }

        // The four query shapes come from two questions: is a class given, and is an exclusion
        // list given.
        if ((classid == "" || classid == null))
        {
            if (NoBool == true)
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
            }
            else
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view order by articleid desc";
            }
        }
        else
        {
            if (NoBool == true)
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
            }
            else
            {
                SQL_article = "select " + SQLtop + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
            }
        }

        try
        {
            string LtItem = null;
            string LtItemComplex = null;
            // Template[1] is the per-row pattern and Template[0] is the whole text that contains
            // it, as the Replace after the loop shows.
            string[] Template = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1); ;

            this.Conn = new SqlConnection(Conn_class.Return_Conn());

            this.Conn.Open();
            this.Lt_SqlCommand = new SqlCommand(SQL_article, this.Conn);
            this.sql数据读取Reader = this.Lt_SqlCommand.ExecuteReader();
            while (this.sql数据读取Reader.Read())
            {
                // Each row starts from a fresh copy of the pattern, so the replacements from one
                // row never carry into the next.
                LtItem = Template[1];

                LtItem = LtItem.Replace("$_item2", this.sql数据读取Reader["article_time"].ToString());
                // A picture link is used when image_title is not "0" and article_image1 is not
                // blank. In every other case the item is a text link whose tooltip is the title.
                if (this.sql数据读取Reader["image_title"].ToString().Trim() != "0" && this.sql数据读取Reader["article_image1"].ToString().Trim() != null && this.sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    strImgHtml = "<a href=\"article.aspx?id=" + this.sql数据读取Reader["articleid"].ToString() + "\">" + "<img src=\"" + this.sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + this.sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    LtItem = LtItem.Replace("$_item1", strImgHtml); //pic_title

                }
                else
                {
                    LtItem = LtItem.Replace("$_item1", "<a href=\"article.aspx?id=" + this.sql数据读取Reader["articleid"].ToString() + "\" title=\"" + this.sql数据读取Reader["article_title"].ToString().Trim() + "\">" + this.sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                // LtItemComplex starts as null, and concatenating null with a string yields the
                // string, so the first row needs no special case.
                LtItemComplex = LtItemComplex + LtItem + "\r";


            }

            this.sql数据读取Reader.Close();
            this.Lt_SqlCommand.Dispose();
            this.Conn.Close();
            Conn = null;
            // The pattern inside the full template is swapped for all the filled rows. With no
            // rows, LtItemComplex is null, and String.Replace with a null value removes the
            // pattern, leaving only the surrounding template text.
            Template[0] = Template[0].Replace(Template[1], LtItemComplex);
            StrDemo = Template[0];


        }
        catch (Exception)
        {
            // On any failure, such as an unreadable template or a failing query, the list renders
            // as an empty string.
            StrDemo = "";
        }

        return StrDemo;

    }

    /// <summary>
    /// Lists every help entry of one class as links to helpinfo.aspx. StrBr is written after every
    /// itemsBr entries; with itemsBr 3 it follows entries 3, 6, 9 and so on. itemsBr must be
    /// non-zero because the remainder is taken for every row. No exception is caught here, so a
    /// failing read or query reaches the caller.
    /// </summary>
    public string HelpClass2Col(int classid, int itemsBr, string StrBr) //帮助导行
    {
        int i_item = 0;
        string vbC = null;
        string begin_item = null;
        string end_item = null;
        string strHtml = null;
           
        // The template is split at its markers: begin_item is the text before <!--<2-->, end_item
        // is the text after <!--2>-->, and LtItem is the block between them, with the markers
        // kept.
        strHtml = System_object.ReadFile(Server.MapPath("~/template/help_class.html"));
        begin_item = System_object.GetPreString(strHtml, "<!--<2-->");
        end_item = System_object.GetEndString(strHtml, "<!--2>-->");
        string LtItem = "<!--<2-->" + System_object.GetsubString(strHtml, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        // The query has no order by clause, so entries appear in the order the database returns
        // them.
        Lt_SqlCommand = new SqlCommand("select * from Lt_article_data where classid=" + classid + "", Conn_);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        while (sql数据读取Reader.Read())
        {
            i_item = i_item + 1;
            vbC = vbC + LtItem.Replace("$_item1", "<a href=\"helpinfo.aspx?id=" + sql数据读取Reader["articleid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
            if (i_item >= itemsBr && (i_item % itemsBr) == 0 && StrBr != "")
            {
                vbC = vbC + StrBr + "\r";
            }

        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn_.Close();
        Conn_ = null;
        // When the class has no entries, vbC stays null and only the template text around the item
        // block is returned.
        return begin_item + vbC + end_item;

    }
}
