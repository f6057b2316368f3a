using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class BbsPage : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    /// <summary>
    /// Filled only on the first request; on a postback it stays null.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// Shared by bbsList1Col and bbsClass, which each create, open, close and then null it.
    /// </summary>
    public SqlConnection Conn;       //文章列表显示数据库链接
    public SqlConnection Conn_;

    public SqlCommand Lt_SqlCommand;      //文章列表显示数据读取
    public SqlCommand Lt_SqlCommand_;

    public SqlDataReader sql数据读取Reader;       //文章列表显示数据读取Read
    public SqlDataReader sql数据读取Reader_;



    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageWords("bbs.aspx");

            WebCopyRight.Text = Conn_class.getWebCopyRight();
        }
    }
    /// <summary>
    /// 读取页面默认广告
    /// </summary>
    /// <param name="pageName"></param>
    /// <returns></returns>
    public string getPageAdv(string pageName)
    {
        // Passes straight through to ConnClass, so an unknown page name gives whatever that method
        // returns.
        return Conn_class.getPageAdv(pageName);
    }

    /// <summary>
    /// bbs,1列展开显示
    /// </summary>
    /// <param name="classid">栏目号</param>
    /// <param name="noclassid">不显示栏目号</param>
    /// <param name="showItem">显示条数</param>
    /// <param name="Pic_width">图片缩放显示的宽度</param>
    /// <returns></returns>
    public string bbsList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string SQLstr;
        string SqlShowItem = null;
        string buf_print = null;
        string display_print = null;
        string SqlClassID=null;
       
        // Set when a non-empty exclusion list is given, and used to pick one of the four query
        // shapes below.
        bool noclass = false;
        string[] StrtemPort;             //模板
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                noclass = true;
            }

            // A showItem of 0 or less leaves SqlShowItem null, which concatenates as nothing, so
            // every row is read; 10 gives "select  top 10 * from ...".
            if (showItem>0)
            {
                SqlShowItem = " top " + showItem + " ";
            }


            // With classid "3" and noclassid "5,6" this yields "select ... where classid=@classid
            // and classid not in(5,6) order by bbsid desc", newest post first.
            if (classid == "" || classid == null)
            {
                if (noclass == true)
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_bbs_data where classid not in(" + noclassid + ") order by bbsid desc";
                }
                else
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_bbs_data order by bbsid desc";
                }
            }
            else
            {
                if (noclass == true)
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_bbs_data where classid=@classid and classid not in(" + noclassid + ") order by bbsid desc";
                }
                else
                {
                    SqlClassID = "select " + SqlShowItem + "* from Lt_bbs_data where classid=@classid order by bbsid desc";
                }
            }

            SQLstr = SqlClassID;


            // Used below as a pair: element 0 is the whole template and element 1 is the item
            // section that is repeated once per row.
            StrtemPort = Conn_class.getTemplate(Server.MapPath("~/template/bbsList1Col.html"), 1);  //列表项目模板读取
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(SQLstr, Conn);
            // Same test as the query choice above, so @classid is added only when the SQL contains
            // it.
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // Starts each row from a fresh copy of the item section so the placeholders of
                // earlier rows are not carried over.
                display_print = StrtemPort[1];
                display_print = display_print.Replace("$_item2", sql数据读取Reader["bbs_time"].ToString());
                // The id goes into the link's query string and the trimmed title into both the
                // tooltip and the link text, each HTML-encoded.
                display_print = display_print.Replace("$_item1", "<a href=\"title.aspx?id=" + HttpUtility.HtmlAttributeEncode(sql数据读取Reader["bbsid"].ToString()) + "\" title=\"" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "</a>");

                // buf_print starts as null, which concatenates as empty; rows are separated by a
                // lone "\r".
                buf_print = buf_print + display_print + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // Swaps the single item section for all built rows; with no rows buf_print is null and
            // String.Replace removes the section entirely.
            StrtemPort[0] = StrtemPort[0].Replace(StrtemPort[1], buf_print);

            return StrtemPort[0];
        }
        catch (Exception)
        {
            // Any failure, including a missing template or a closed database, yields an empty
            // fragment.
            return "";
        }
    }

    /// <summary>
    /// bbs栏目列表显示
    /// </summary>
    /// <param name="noclassid">不显示栏目号</param>
    /// <param name="showItem">每栏目显示条数(设为0时不读取文章)</param>
    /// <param name="itemsBr">每行显示文章条数</param>
    /// <param name="StrBr">换行等区分符号(请用,分开)</param>
    /// <returns></returns>
    public string bbsClass(string noclassid, int showItem, int itemsBr, string StrBr)
    {
        string noclass = null;
        string c_print = null;
        string outprint = "";
        string buf_print = null;
        string buffr = null;

        string itemClassOnenone = null;
        string itemClassMiddle = null;
        string itemClassless = null;
       
        // Becomes an extra "and classid not in(...)" clause on the class query; otherwise noclass
        // stays null and adds nothing.
        if (noclassid != "" && noclassid != null)
        {
            noclass = "and classid not in(" + noclassid + ") ";
        }
        try
        {
            itemClassOnenone = System_object.ReadFile(Server.MapPath("~/template/bbss.html"));

            // Everything before the <!--<2--> marker serves as the per-class header, and
            // everything after <!--2>--> as the footer.
            itemClassMiddle = System_object.GetPreString(itemClassOnenone, "<!--<2-->");
            itemClassless = System_object.GetEndString(itemClassOnenone, "<!--2>-->");
            // The item section is rewrapped in its markers so getClassidData can repeat it and the
            // markers can be stripped at the end.
            buffr = "<!--<2-->" + System_object.GetsubString(itemClassOnenone, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Only classes with parentid 0 are listed, in class_order.
            Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_class where parentid=0 " + noclass + " order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                buf_print = null;
                c_print = itemClassMiddle;
                // $_item0 in the header becomes a link to bbs_class.aspx for this class.
                c_print = c_print.Replace("$_item0", "<a href=\"bbs_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                // Runs while this reader is still open; getClassidData uses its own connection,
                // since a SqlConnection without multiple active result sets allows one open
                // reader.
                buf_print = getClassidData(showItem, sql数据读取Reader["classid"].ToString().Trim(), itemsBr, buffr, StrBr);
                // Each class contributes header, its posts and footer in that order.
                outprint = outprint + c_print + buf_print + itemClassless;
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // Removes section markers and CRLF pairs; the lone "\r" separators added by
            // getClassidData are not "\r\n" and stay in the output.
            outprint = outprint.Replace("<!--<1-->", "");
            outprint = outprint.Replace("<!--1>-->", "");
            outprint = outprint.Replace("\r\n", "");
            outprint = outprint.Replace("<!--<2-->", "");
            outprint = outprint.Replace("<!--2>-->", "");

            outprint = outprint.Replace("\r\n", "");

            return outprint;
        }
        catch (Exception)
        {
            return "";
        }
    }

    /// <summary>
    /// 读取栏目下的内容
    /// </summary>
    /// <param name="classid">栏目号</param>
    /// <param name="StrBr">换行等区分符号(请用,分开)</param>
    /// <returns></returns>
    public string getClassidData(int showItem, String classid, int itemsBr, string Replacestr, string StrBr)
    {
        // Counts rows read so far, so a break can be inserted after every itemsBr posts.
        int Art_Num = 0;
        string buffstr = null;

        SqlConnection Conn_Rss = new SqlConnection(Conn_class.Return_Conn());
        Conn_Rss.Open();
        // showItem 0 gives "top 0", so no rows are read and the method returns null, which
        // bbsClass appends as nothing.
        SqlCommand Lt_SqlCommand_Rss = new SqlCommand("select top " + showItem + " * from Lt_bbs_data where classid=@classid order by bbsid desc", Conn_Rss);
        Lt_SqlCommand_Rss.Parameters.AddWithValue("@classid", classid);
        SqlDataReader readers = Lt_SqlCommand_Rss.ExecuteReader();
        while (readers.Read())
        {
            Art_Num = Art_Num + 1;
            buffstr = buffstr + Replacestr.Replace("$_item1", "<a href=\"title.aspx?id=" + HttpUtility.HtmlAttributeEncode(readers["bbsid"].ToString().Trim()) + "\" title=\"" + HttpUtility.HtmlEncode(readers["bbs_title"].ToString().Trim()) + "\">" + HttpUtility.HtmlEncode(readers["bbs_title"].ToString().Trim()) + "</a>");
            // With itemsBr 3, StrBr goes after rows 3, 6, 9 and so on; an itemsBr of 0 makes the
            // modulo throw DivideByZeroException, which bbsClass turns into "".
            if (Art_Num >= itemsBr && (Art_Num % itemsBr == 0 && StrBr != ""))
            {
                buffstr = buffstr + StrBr + "\r";
            }
        }
        readers.Close();
        Lt_SqlCommand_Rss.Dispose();
        Conn_Rss.Close();
        Conn_Rss = null;

        // Null when the class has no posts.
        return buffstr;
    }
}
