using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class publish_bbs : System.Web.UI.Page 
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

    protected void Page_Load(object sender, EventArgs e) 
    {
        if (!IsPostBack)
		{
            // Keywords are looked up under the "bbs.aspx" entry, not under this page's own name.
            WebPageKeyWords = Conn_class.WebPageWords("bbs.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();
       }
	}
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// The query is built from the optional filters: noclassid is a comma-separated list placed
    /// inside "not in(...)", and a showItem of zero or less leaves out the top clause, so every row
    /// comes back. For example, classid "3", noclassid "5,6" and showItem 10 give select top 10 *
    /// from Lt_bbs_data where classid=3 and classid not in(5,6) order by bbsid desc.
    /// </summary>
    public string bbsList1Col(string classid,string noclassid,int showItem,int Pic_width)
    {
        string strTemp = null;
        string top = null;
        string Tempstr = null;
        string strList = null;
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
                    strTemp = "select " + top + "* from Lt_bbs_data order by bbsid desc";
                }
                else
                {
                    strTemp = "select " + top + "* from Lt_bbs_data where classid not in(" + noclassid + ") order by bbsid desc";
                }
            }
            else
            {
                if (Is_noclassid == false)
                {
                    strTemp = "select " + top + "* from Lt_bbs_data where classid=" + classid + " order by bbsid desc";
                }
                else
                {
                    strTemp = "select " + top + "* from Lt_bbs_data where classid=" + classid + " and classid not in(" + noclassid + ") order by bbsid desc";
                }
            }
            string[] Temp_Array = new string[8];
            // Temp_Array[0] holds the whole template and Temp_Array[1] the block that repeats per
            // row, as their use below shows; the array allocated above is replaced by
            // getTemplate's result.
            Temp_Array = Conn_class.getTemplate(Server.MapPath("~/template/bbsList1Col.html"),1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(strTemp, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // Each row starts from a fresh copy of the row block, so each $_item placeholder
                // is filled once per post. The title is HTML-encoded once and used for both the
                // title attribute and the link text.
                Tempstr = Temp_Array[1];
                Tempstr = Tempstr.Replace("$_item2", sql数据读取Reader["bbs_time"].ToString());
                string bbsTitle = HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim());
                Tempstr = Tempstr.Replace("$_item1", "<a href=\"/html/title_" + sql数据读取Reader["bbsid"].ToString() + ".html\" title=\"" + bbsTitle + "\">" + bbsTitle + "</a>");
                strList = strList + Tempstr + "\r";
             }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The row block inside the full template is swapped for all the rendered rows. With no
            // rows strList is still null, which String.Replace treats as empty, so the block is
            // simply removed.
            Temp_Array[0] = Temp_Array[0].Replace(Temp_Array[1], strList);
            return Temp_Array[0];
        }
        catch (Exception)
        {
            // Errors come back as an empty string, which the page then shows in place of the
            // list.
            return "";
        }
    }
    
    /// <summary>
    /// For each top-level class (parentid=0) not listed in noclassid, the template text before
    /// &lt;!--&lt;2--&gt; gets the class link in $_item0. That class's posts from getClassidData
    /// come next, then the text after &lt;!--2&gt;--&gt;. Marker comments and CRLF pairs are
    /// stripped at the end. Errors from getClassidData also land in this catch.
    /// </summary>
    public string bbsClass(string noclassid, int showItem, int itemsBr, string StrBr)
    {
        string subClassid = null;
        string pub = null;
        string Tempstr = null;
        string Rtnstr = null;
        string pre = null;
        string end = null;
        if (noclassid != "" && noclassid != null)
        {
            subClassid = "and classid not in(" + noclassid + ") ";
        }

        try
        {
            string Temp_Array = System_object.ReadFile(Server.MapPath("~/template/bbss.html"));
            pre = System_object.GetPreString(Temp_Array, "<!--<2-->");
            end = System_object.GetEndString(Temp_Array, "<!--2>-->");
            // Data_clss keeps its markers, so getClassidData repeats them around every post; they
            // are removed again below.
            string Data_clss = "<!--<2-->" + System_object.GetsubString(Temp_Array, "<!--<2-->", "<!--2>-->") + "<!--2>-->";
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_class where parentid=0 " + subClassid + " order by class_order ASC", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                Tempstr = null;
                Tempstr = pre.Replace("$_item0", "<a href=\"bbs_class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim()  + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                // The outer reader is still open on Conn, so the per-class query runs on its own
                // connection inside getClassidData.
                pub = getClassidData(showItem, sql数据读取Reader["classid"].ToString().Trim(), itemsBr, Data_clss, StrBr);
                Rtnstr = Rtnstr + Tempstr + pub + end;
             }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            Rtnstr = (Rtnstr ?? "").Replace("<!--<1-->", "");
            Rtnstr = Rtnstr.Replace("<!--1>-->", "");
            // With no top-level classes Rtnstr was still null above, and the list is then empty.
            Rtnstr = Rtnstr.Replace("\r\n", "");
            Rtnstr = Rtnstr.Replace("<!--<2-->", "");
            Rtnstr = Rtnstr.Replace("<!--2>-->", "");
            Rtnstr = Rtnstr.Replace("\r\n", "");
            return Rtnstr;
        }
        catch (Exception)
        {
            return "";
        }
    }
    /// <summary>
    /// Returns the showItem newest posts of one class, each rendered from Replacestr with $_item1
    /// set to an encoded title link, or null when the class has no posts. A non-empty StrBr plus a
    /// carriage return follows every itemsBr-th post: with itemsBr 3 and seven posts, StrBr comes
    /// after posts 3 and 6.
    /// </summary>
    public string getClassidData(int showItem, string classid, int itemsBr, string Replacestr, string StrBr)
    {
        int k = 0;
        string Rtnstr = null; 
        SqlConnection Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        // The top clause is always included, so unlike bbsList1Col a showItem of 0 yields "top 0"
        // and no rows.
        SqlCommand Lt_SqlCommand_ = new SqlCommand("select top " + showItem + " * from Lt_bbs_data where classid=" + classid + " order by bbsid desc", Conn_);
        SqlDataReader sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        while (sql数据读取Reader_.Read())
        { 
            k++;
            string bbsTitle = HttpUtility.HtmlEncode(sql数据读取Reader_["bbs_title"].ToString().Trim());
            Rtnstr = Rtnstr + Replacestr.Replace("$_item1", "<a href=\"/html/title_" + sql数据读取Reader_["bbsid"].ToString().Trim() + ".html\" title=\"" + bbsTitle + "\">" + bbsTitle + "</a>");
            if (k >= itemsBr)
            {
                if ((k % itemsBr) == 0)
                {
                    if (StrBr != "")
                    {
                        Rtnstr = Rtnstr + StrBr + "\r";
                    }
                }
            }
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;
        return Rtnstr;
    }
}
