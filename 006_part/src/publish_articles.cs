using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public class publish_articles : System.Web.UI.Page
{
    protected global::publish_webtop Pager1;
    protected global::System.Web.UI.WebControls.Literal WebCopyRight;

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

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            // Page words here are looked up by this page's name through WebPageWords, not taken
            // from the generic WebPageKeyWords set.
            WebPageKeyWords = Conn_class.WebPageWords("articles.aspx");
            this.WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }


    /// <summary>
    /// Lists articles newest first, optionally limited to one classid and excluding the
    /// comma-separated noclassid list. Both values are inserted unquoted, so they must be numeric.
    /// For example, classid "3", noclassid "5,7" and showItem 10 give select  top 10 * from
    /// Lt_article_data where classid=3 and classid not in(5,7) order by articleid desc.
    /// </summary>
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string fstrTemp = null;
        string showHr = null;
        string tempLoop = null;
        string f0 = null;
        string f1 = null;
        bool exist_ = false;
        if (noclassid != "" && noclassid != null)
        {
            exist_ = true;
        }
        // When showItem is zero or negative, showHr stays null, concatenates as empty text, and
        // every matching row is returned.
        if (showItem > 0)
        {
            showHr = " top " + showItem + " ";
        }
        if (classid == "" || classid == null)
        {
            if (exist_)
            {
                fstrTemp = "select " + showHr + "* from Lt_article_data where classid not in(" + noclassid + ") order by articleid desc";
            }
            else
            {
                fstrTemp = "select " + showHr + "* from Lt_article_data order by articleid desc";
            }
        }
        else if (exist_)
        {
            fstrTemp = "select " + showHr + "* from Lt_article_data where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
        }
        else
        {
            fstrTemp = "select " + showHr + "* from Lt_article_data where classid=" + classid + " order by articleid desc";
        }
        try
        {
            // Element 1 of the returned array is used as the repeated block and element 0 as the
            // whole template that contains it.
            string[] haveClass = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(fstrTemp, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                tempLoop = haveClass[1];
                // $_item2 receives the article_time value unformatted.
                tempLoop = tempLoop.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                // An image link is used only when image_title is not "0" and article_image1 is
                // non-blank; otherwise $_item1 becomes a plain title link. A trimmed string is
                // never null, so the empty-string test decides.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    f0 = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    tempLoop = tempLoop.Replace("$_item1", f0);
                }
                else
                {
                    tempLoop = tempLoop.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                f1 = f1 + tempLoop + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The single block in the template is replaced by all rows joined. With no rows f1 is
            // null, and Replace with a null value removes the block, leaving the rest of the
            // template.
            haveClass[0] = haveClass[0].Replace(haveClass[1], f1);
            return haveClass[0];
        }
        catch (Exception)
        {
            // Any exception yields an empty string rather than null.
            return "";
        }
    }

    /// <summary>
    /// Produces one section per child class of each top-level class (parentid=0), both ordered by
    /// class_order; the top-level classes themselves add no output. Each section is the part of
    /// articles.html before &lt;!--&lt;2--&gt; with $_item0 set to the class link, then that
    /// class's article links from getClassidData, then the part after &lt;!--2&gt;--&gt;.
    /// </summary>
    public string ArticleClass(string noclassid, int showItem, int itemsBr, string StrBr)
    {
        string exist_ = null;
        string f2 = null;
        string f3 = null;
        string f5 = null;
        string f6 = null;
        string f7 = null;
        if (noclassid != "" && noclassid != null)
        {
            // The exclusion starts with "and" because it is appended after the parentid condition
            // of the child query.
            exist_ = "and classid not in(" + noclassid + ") ";
        }
        try
        {
            string fstrTemp = System_object.ReadFile(Server.MapPath("~/template/articles.html"));
            f6 = System_object.GetPreString(fstrTemp, "<!--<2-->");
            f7 = System_object.GetEndString(fstrTemp, "<!--2>-->");
            string tempLoop2 = "<!--<2-->" + System_object.GetsubString(fstrTemp, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            SqlConnection classConn = new SqlConnection(Conn_class.Return_Conn());
            classConn.Open();
            SqlCommand classCommand = new SqlCommand("select * from Lt_article_class where parentid=0 order by class_order ASC", classConn);
            SqlDataReader classReader = classCommand.ExecuteReader();
            while (classReader.Read())
            {
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // A second connection is needed because classReader still holds classConn open
                // while this query runs.
                Lt_SqlCommand = new SqlCommand("select * from Lt_article_class where parentid=" + classReader["classid"].ToString().Trim() + " " + exist_ + " order by class_order ASC", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                while (sql数据读取Reader.Read())
                {
                    // Cleared for each child class so that one class's articles never carry over
                    // to the next section.
                    f3 = null;
                    f5 = f6.Replace("$_item0", "<a href=\"/html/article_class_" + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                    f3 = getClassidData(showItem, sql数据读取Reader["classid"].ToString().Trim(), itemsBr, tempLoop2, StrBr);
                    f2 = f2 + f5 + f3 + f7;
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
            classReader.Close();
            classCommand.Dispose();
            classConn.Close();
            classConn = null;

            // A null f2, meaning no child classes, becomes empty. The second \r\n pass catches
            // pairs that only become adjacent once the <!--2--> markers are removed.
            f2 = (f2 ?? "").Replace("<!--<1-->", "");
            f2 = f2.Replace("<!--1>-->", "");
            f2 = f2.Replace("\r\n", "");
            f2 = f2.Replace("<!--<2-->", "");
            f2 = f2.Replace("<!--2>-->", "");
            f2 = f2.Replace("\r\n", "");
            return f2;
        }
        catch (Exception)
        {
            return "";
        }
    }


    /// <summary>
    /// Returns up to showItem newest articles of one class, each made by replacing $_item1 in
    /// Replacestr with a title link, or null when the class has none. The local Conn and reader
    /// hide the class fields of the same names, so calls from inside ArticleClass's loop do not
    /// overwrite the connection ArticleClass is still reading.
    /// </summary>
    public string getClassidData(int showItem, string classid, int itemsBr, string Replacestr, string StrBr) //取得要处理的数据
    {
        int itemHr = 0;
        string datastr = null;
        SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // showItem goes straight into top, so it must be a non-negative integer. A value of 0
        // returns no rows.
        SqlCommand sql = new SqlCommand("select top " + showItem + " * from Lt_article_data where classid=" + classid + " order by articleid desc", Conn);
        SqlDataReader sql数据读取Reader = sql.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
            itemHr = itemHr + 1;
            datastr = datastr + Replacestr.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString().Trim() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
            // After every itemsBr items, StrBr and \r are added. For example, itemsBr 3 with five
            // rows inserts StrBr only after row 3. itemsBr must not be 0, because the modulo would
            // then throw.
            if (itemHr.CompareTo(itemsBr) >= 0 && itemHr % itemsBr == 0 && StrBr != "")
            {
                datastr = datastr + StrBr + "\r";
            }
        }
        sql数据读取Reader.Close();
        sql.Dispose();
        Conn.Close();
        Conn = null;
        return datastr;
    }



}
