/*
 * Builds the HTML for a photo category page from templates under ~/template. Page_Load passes the
 * id query value through Check_Integer into classid and, when an id is given, swaps the first page
 * keyword for the category's photo_type name. PhotoList3 counts the category's photos, works out
 * the requested page, writes the pager to ProductsPageLink and renders that page's rows through
 * Second_DataBind. Second_DataBind uses the prodcu_PageList stored procedure and the PhotoList2
 * template. PhotoClass lists every photo category as a link, and NewsPro1Col produces an unpaged
 * article list from Lt_article_data_view. PhotoList3 and Second_DataBind read the classid field,
 * so Page_Load must set it first.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.SqlClient;

public class photo_class : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected publish_webtop Pager1;
    protected System.Web.UI.WebControls.Literal ProductsPageLink;
    protected System.Web.UI.WebControls.Literal WebCopyRight;
        /// <summary>
        /// Comes from ConnClass.WebPageKeyWords. Index 0 may be overwritten with the category name,
        /// so the array needs at least one entry.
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
        /// Paging state shared by PhotoList3 and the pager call. RecordCount and PageCount come
        /// from the count query, PageSize from the caller, and current_view_page from the page
        /// query value.
        /// </summary>
        public int RecordCount;
        public int PageCount;
        public int CurrentPage;
        public int ItemIndex;
        public int PageSize;
        public int current_view_page;
        public string classid;

        ConnClass Conn_class = new ConnClass();
        SysClass System_object = new SysClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            {
                WebPageKeyWords = Conn_class.WebPageKeyWords();
                WebCopyRight.Text = Conn_class.getWebCopyRight();

                // Without an id, classid stays null, no category lookup runs and the default
                // keywords are kept.
                if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
                {
                    classid = System_object.Check_Integer(Request.QueryString["id"].ToString());

                    Conn = new SqlConnection(Conn_class.Return_Conn());
                    Conn.Open();
                    // Only the first matching Lt_photo_type row is read. If none exists, index 0
                    // keeps its default value.
                    Lt_SqlCommand = new SqlCommand("select * from Lt_photo_type where ptypeid=@classid", Conn);
                    Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
                    sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                    if (sql数据读取Reader.Read())
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["photo_type"].ToString().Trim();
                    }
                    sql数据读取Reader.Close();
                    Lt_SqlCommand.Dispose();
                    Conn.Close();
                    Conn = null;
                }
            }
    }
    public string PhotoList3(int PageItems, int Textlenth, int Pic_width, int Pic_height)
    {

        // PageSize is taken from the caller. A PageItems of 0 makes the modulo below throw, and
        // nothing in this method catches it.
        PageSize = PageItems;//得到每页记录数
        current_view_page = 1;

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // The count is scoped to classid, or to DBNull when classid is null.
        SqlCommand sql查找记录Command = new SqlCommand("select count(photoid) as totalNo from Lt_photo_data where classid=@classid", Conn);
        sql查找记录Command.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
        SqlDataReader sql查找记录Read = sql查找记录Command.ExecuteReader();
        if (sql查找记录Read.Read())
        {
            RecordCount = int.Parse(sql查找记录Read["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
     sql查找记录Read.Close();
     sql查找记录Command.Dispose();

     // PageCount is rounded up. For example, 13 photos at 6 per page leave remainder 1, giving 2 +
     // 1 = 3 pages.
     if (RecordCount % PageSize == 0)
     {
         PageCount = RecordCount / PageSize;
     }
     else
     {
         PageCount = RecordCount / PageSize + 1;
     }
     // The page query value replaces the default of 1 only when Check_Integer does not return "0".
     // page=2 gives current_view_page 2.
     if (Request.QueryString["page"]!=null && System_object.Check_Integer(Request.QueryString["page"])!="0")
        {
            current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
        }
     // Requests past the last page go to the site root. With no photos PageCount is 0, and page 1
     // shows the empty list.
     if (PageCount < current_view_page && current_view_page > 1)
     {
         Conn.Close();
         Response.Redirect("/");
     }
        // Second_DataBind builds its WHERE text from the classid field, not from a parameter.
        string strphoto = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);

        // The pager links back to photo_class.aspx with the same id. "Pre" and "Next" are the
        // labels passed to ConnClass.BuildPager.
        ProductsPageLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "photo_class.aspx?id=" + classid + "", "Pre", "Next");//构建分页导航条

        Conn.Close();
        Conn = null;
        return strphoto;   
    }
    /// <summary>
    /// 子类数据
    /// </summary>
    /// <param name="PageSize"></param>每页记录数
    /// <param name="current_page_"></param>当前页
    /// <returns></returns>
    public string Second_DataBind(int PageSize, int current_page_,int lenth,int Pic_width,int Pic_height)
    {
        string propsshow_title = null;
        string listitems = null;
        string proStartString = null;
        string proEndString = null;
        string listitem_class = null;
        try
        {
            // The current page comes from prodcu_PageList with the page number, page size, table
            // name Lt_photo_data, key column photoid and a WHERE text made by concatenating
            // classid. The rows are read from the first result table.
            SqlConnection Conn_MyNews = new SqlConnection(Conn_class.Return_Conn());
            Conn_MyNews.Open();
            SqlDataAdapter Lt_DataAdapter = new SqlDataAdapter("prodcu_PageList", Conn_MyNews);
            Lt_DataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_photo_data");
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@Tbid", "photoid");
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");

            DataSet Lt_DataSet = new DataSet();
            Lt_DataAdapter.Fill(Lt_DataSet);
            if (Lt_DataSet != null)
            {
                // PhotoList2.html is cut around the <!--<1--> and <!--1>--> markers. The marked
                // section, wrapped again in its markers, is the item copied per photo. The parts
                // before and after it become proStartString and proEndString.
                string Lt_Htmlreads = System_object.ReadFile(Server.MapPath("~/template/PhotoList2.html"));
                string Derictorclass_itemss = "<!--<1-->" + System_object.GetsubString(Lt_Htmlreads, "<!--<1-->", "<!--1>-->") + "<!--1>-->";

                proStartString = System_object.GetPreString(Lt_Htmlreads, "<!--<1-->");
                proEndString = System_object.GetEndString(Lt_Htmlreads, "<!--1>-->");



                // For each row, $_item1 gets a thumbnail link sized by Pic_width and Pic_height,
                // $_item2 gets a title link, and $_item3 gets the shortened photo_content. All
                // three point to photo.aspx with the row's photoid.
                for (int i = Lt_DataSet.Tables[0].Rows.Count, j = 0; j < i; j++)
                {
                    listitem_class= Derictorclass_itemss;
                    DataRow row = Lt_DataSet.Tables[0].Rows[j];
                    string param_photo_image1 = row["photo_image1"].ToString().Trim();
                    // Tags are stripped by removing every <...> run, and the text is then cut to
                    // its first lenth characters. For example, "<p>Sunset view</p>" becomes
                    // "Sunset view" (11 characters), and lenth 6 leaves "Sunset". A negative lenth
                    // makes Substring throw, and the catch returns null.
                    propsshow_title = Regex.Replace(row["photo_content"].ToString(), "<[^>]*>", "");
                    if (propsshow_title.Length > lenth)
                    {
                        propsshow_title = propsshow_title.Substring(0, lenth);
                    }

                    string param_item1 = ("<a href=\"photo.aspx?id=" + row["photoid"].ToString() + "\" title=\"" + row["photo_title"].ToString().Trim() + "\"><img class=\"Lt_photoico\" src=\"" + param_photo_image1 + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + row["photo_title"].ToString().Trim() + "\" /></a>");
                    listitem_class = listitem_class.Replace("$_item1", param_item1);
                    string param_item2 = ("<a href=\"photo.aspx?id=" + row["photoid"].ToString() + "\" title=\"" + row["photo_title"].ToString().Trim() + "\">" + row["photo_title"].ToString().Trim() + "</a>");
                    listitem_class = listitem_class.Replace("$_item2", param_item2);
                    
                    listitem_class = listitem_class.Replace("$_item3", propsshow_title);
                    listitems = listitems + listitem_class;
                }



            }
            Conn_MyNews.Close();
            Conn_MyNews = null;

            // If no rows were read, listitems is still null here and the list is then empty.
            listitems = (listitems ?? "").Replace("<!--<1-->", "");
            // The marker comments and every CRLF pair are taken out, so the item blocks are
            // emitted back to back without markers or Windows line breaks.
            listitems = listitems.Replace("<!--1>-->", "");
            listitems = listitems.Replace("\r\n", "");

            // The template parts before and after the marked block wrap the items. Any exception
            // earlier in the method yields null instead.
            return proStartString + listitems + proEndString;

        }
        catch (Exception)
        {
            return null;

        }

    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// Builds the category navigation from PhotoClass.html. The marked &lt;!--&lt;1--&gt; block is
    /// repeated once per Lt_photo_type row, in ascending photo_typeorder. Each copy gets a link to
    /// photo_class.aspx for that ptypeid, and the whole list is wrapped in the template parts
    /// before and after the markers. It uses the Conn_, Lt_SqlCommand_ and sql数据读取Reader_ fields
    /// rather than those used by the paging methods.
    /// </summary>
    public string PhotoClass(int itemsBr, string StrBr)
    {
        string _item1 = null;
        string Derictorclass_items = null;
        string class_nav = null;
        int num = 0;
        try
        {
            string Lt_Htmlreads = System_object.ReadFile(Server.MapPath("~/template/PhotoClass.html"));

            class_nav = System_object.GetPreString(Lt_Htmlreads, "<!--<1-->");
            _item1 = System_object.GetEndString(Lt_Htmlreads, "<!--1>-->");

            string Derictorclass_itemss = "<!--<1-->" + System_object.GetsubString(Lt_Htmlreads, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            Derictorclass_items = null;
            num = 0;

            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();
            Lt_SqlCommand_ = new SqlCommand("select * from Lt_photo_type order by photo_typeorder ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
            while (sql数据读取Reader_.Read())
            {
                // num counts the categories written so far and decides where StrBr goes. For
                // example, itemsBr 4 places StrBr and a carriage return after the 4th and 8th
                // links.
                num++;
                Derictorclass_items = Derictorclass_items + Derictorclass_itemss.Replace("$_item1", "<a href=\"photo_class.aspx?id=" + sql数据读取Reader_["ptypeid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader_["photo_type"].ToString().Trim() + "\">" + sql数据读取Reader_["photo_type"].ToString().Trim() + "</a>");
                // The modulo is evaluated before the StrBr test. An itemsBr of 0 therefore throws
                // even when StrBr is empty, and an empty string is returned.
                if (num >= itemsBr && num % itemsBr == 0 && StrBr != "")
                {
                    Derictorclass_items = Derictorclass_items + StrBr + "\r";
                }
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();

            Conn_.Close();
            Conn_ = null;

            // With no categories, Derictorclass_items stays null and only the two template parts
            // are joined.
            return class_nav + Derictorclass_items + _item1;
 


        }
        catch(Exception)
        {
            // On failure an empty string is returned as the markup.
            return "";
        }
    }
    /// <summary>
    /// 文章列表（不含分页）
    /// </summary>
    /// <param name="classid">栏目内容</param> 
    /// <param name="noclassid">排除的栏目内容</param>
    /// <param name="showItem">显示的条数</param>
    /// <param name="Pic_width">图片宽度</param>
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Built like ArticleList1Col, but it reads Lt_article_data_view and the NewsPro1Col.html
        // template. Its links still point to article.aspx.
        string Lt_cmdstr = null;
        string pageItems = null; //显示每页记录数
        string listitems = null; //列表
        string listitem_item = null;
        string article_image1 = null;
        string noclassParams = null;
        string[] noclassItems = null;
        bool tag = false;

        string[] Strtemplate;
        string returnValue;

        try
        {

            // Each comma-separated excluded id gets a numbered parameter name. "4,9" gives
            // "@noclassid0,@noclassid1" inside NOT IN, and the trimmed values are bound later in
            // the same order.
            if (noclassid != "" && noclassid != null)
            {
                tag = true;
                noclassItems = noclassid.Split(',');
                for (int n = 0; n < noclassItems.Length; n++)
                {
                    noclassParams = noclassParams + (n > 0 ? "," : "") + "@noclassid" + n;
                }
            }


            //记录数容量
            if (showItem > 0)
            {
                // A positive showItem adds a TOP clause, so 8 gives "select  top 8 * ...".
                // Otherwise pageItems stays null and every matching row is returned.
                pageItems = " top " + showItem + " ";
            }
            //--------------------
            if (classid == "" || classid == null)
            {
                // The four query shapes cover the combinations of the category filter and the
                // exclusion list, each with the newest articleid first.
                if (tag)
                {
                    Lt_cmdstr = "select " + pageItems + "* from Lt_article_data_view where classid not in(" + noclassParams + ") order by articleid desc";
                }
                else
                {
                    Lt_cmdstr = "select " + pageItems + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (tag)
                {
                    Lt_cmdstr = "select " + pageItems + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclassParams + ") order by articleid desc";
                }
                else
                {
                    Lt_cmdstr = "select " + pageItems + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }

            //--------------------无分页

            //读取模板中需要采集的数据  
            Strtemplate = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);

            // Strtemplate[0] is the whole template and Strtemplate[1] is the item block copied per
            // row.
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(Lt_cmdstr, Conn);
            // @classid is bound only in the branches whose SQL text refers to it.
            if (classid != "" && classid != null)
            {
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            if (tag)
            {
                for (int n = 0; n < noclassItems.Length; n++)
                {
                    Lt_SqlCommand.Parameters.AddWithValue("@noclassid" + n, noclassItems[n].Trim());
                }
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

            while (sql数据读取Reader.Read())
            {

                // Each row starts from a fresh item copy, and $_item2 takes article_time.
                listitem_item = Strtemplate[1];
                listitem_item = listitem_item.Replace("$_item2", sql数据读取Reader["article_time"].ToString());

                // The image link, with width Pic_width and the title as alt text, is used when
                // image_title is not "0" and article_image1 is non-empty. Otherwise $_item1
                // becomes a text link carrying the title.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    article_image1 = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    listitem_item = listitem_item.Replace("$_item1", article_image1);
                }
                else
                {
                    listitem_item = listitem_item.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }

                // Rows are joined with a carriage return. With no rows, listitems stays null.
                listitems = listitems + listitem_item + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            // The item block inside the full template is replaced by the joined rows. A null
            // listitems makes string.Replace remove the block.
            Strtemplate[0] = Strtemplate[0].Replace(Strtemplate[1], listitems);

            returnValue = Strtemplate[0];
            return returnValue;
        }
        catch (Exception)
        {
            // Any failure, such as a template read or query error, yields an empty string in place
            // of the markup.
            returnValue = "";
            return returnValue;
        }
    }
}
