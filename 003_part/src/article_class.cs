/*
 * Builds the HTML for an article category page from templates under ~/template. Page_Load passes
 * the id query value through Check_Integer into classid. ArticleList1Col produces an unpaged list
 * of recent articles, which can be filtered by one category and by excluded categories.
 * ArticleClass2Col counts the category's articles, works out the requested page, writes the pager
 * into ArticlePageLink and gets that page's rows from Second_DataBind. Second_DataBind calls the
 * prodcu_PageList stored procedure and repeats a marked template block once per row.
 * ArticleClass2Col and Second_DataBind read the classid field, so Page_Load must set it first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.SqlClient;

public class article_class : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
        public string[] WebPageKeyWords;
        public string[] pageWords;
        public SqlConnection Conn;
        public SqlConnection Conn_;
        public SqlCommand Lt_SqlCommand;
        public SqlCommand Lt_SqlCommand_;
        public SqlDataReader sql数据读取Reader;
        public SqlDataReader sql数据读取Reader_;
        /// <summary>
        /// Set in Page_Load from the id query value. It stays null when id is missing or empty, and
        /// the count query then binds DBNull.
        /// </summary>
        public string classid;
        /// <summary>
        /// Paging state shared by ArticleClass2Col and the pager call. RecordCount and PageCount
        /// come from the count query, PageSize from app settings, and current_view_page from the
        /// page query value.
        /// </summary>
        public int RecordCount;
        public int PageCount;
        public int CurrentPage;
        public int ItemIndex;
        public int PageSize;
        public int current_view_page;
        protected publish_webtop Pager1;
        protected System.Web.UI.WebControls.Literal ArticlePageLink;
        protected System.Web.UI.WebControls.Literal WebCopyRight;

        ConnClass Conn_class = new ConnClass();
        SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            {
                WebPageKeyWords = Conn_class.WebPageKeyWords();
                WebCopyRight.Text = Conn_class.getWebCopyRight();

                
                // An absent or empty id leaves classid null.
                if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
                {
                    classid = System_object.Check_Integer(Request.QueryString["id"].ToString());

                }

                
            }
    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// 文章列表（不含分页）
    /// </summary>
    /// <param name="classid">栏目内容</param> 
    /// <param name="noclassid">排除的栏目内容</param>
    /// <param name="showItem">显示的条数</param>
    /// <param name="Pic_width">图片宽度</param>
    public string ArticleList1Col(string classid,string noclassid,int showItem,int Pic_width)
    {
      // Builds the list from the ArticleList1Col.html template and does not use the classid field:
      // the classid parameter takes its place.
      string Lt_cmdstr = null;
      string cmdshowItem = null; //显示条数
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

          // Each comma-separated id in noclassid gets its own parameter name. For example, "3, 7"
          // gives "@noclassid0,@noclassid1" for the NOT IN list. The values are bound later in the
          // same order, each one trimmed.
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
          if(showItem>0)
          {
              // A positive showItem becomes a TOP clause; 5 gives "select  top 5 * from ...". Zero
              // or a negative value leaves cmdshowItem null, the concatenation adds nothing, and
              // every matching row is returned.
              cmdshowItem=" top " + showItem + " ";
          }
          //--------------------
          if (classid == "" || classid == null)
          {
              // Four query shapes cover the combinations of the category filter and the exclusion
              // list. Each one lists the newest articleid first.
              if (tag)
              {
                  Lt_cmdstr = "select " + cmdshowItem + "* from Lt_article_data where classid not in(" + noclassParams + ") order by articleid desc";
              }
              else
              {
                  Lt_cmdstr = "select " + cmdshowItem + "* from Lt_article_data order by articleid desc";
              }
          }
          else
          {
              if (tag)
              {
                  Lt_cmdstr = "select " + cmdshowItem + "* from Lt_article_data where classid=@classid and classid not in(" + noclassParams + ") order by articleid desc";
              }
              else
              {
                  Lt_cmdstr = "select " + cmdshowItem + "* from Lt_article_data where classid=@classid order by articleid desc";
              }
          }

          //--------------------无分页

          //读取模板中需要采集的数据  
          Strtemplate = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"), 1);

          // getTemplate's result is used in two ways. Strtemplate[0] is the whole template, and
          // Strtemplate[1] is the item block that is copied for each row and finally replaced
          // inside [0].
          Conn = new SqlConnection(Conn_class.Return_Conn());
          Conn.Open();
          Lt_SqlCommand = new SqlCommand(Lt_cmdstr, Conn);
          // @classid is bound only when a classid was given, which is also the only case where the
          // SQL text refers to it.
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

              // Each row starts from a fresh copy of the item block. $_item2 takes article_time.
              listitem_item = Strtemplate[1];
              listitem_item = listitem_item.Replace("$_item2", sql数据读取Reader["article_time"].ToString());

              // The image form is chosen when image_title is not "0" and article_image1 is
              // non-empty. It is an image link to article.aspx whose width is Pic_width and whose
              // alt text is the title. Otherwise $_item1 becomes a text link carrying the title.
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
          // The item block inside the full template is replaced by the generated rows, and the
          // rest of the template is kept. When listitems is null, string.Replace removes the
          // block.
          Strtemplate[0] = Strtemplate[0].Replace(Strtemplate[1], listitems);

          returnValue = Strtemplate[0];
          return returnValue;
      }
      catch (Exception)
      {
          // On any failure an empty string is returned in place of the markup, so callers
          // always receive a string.
          returnValue = "";
          return returnValue;
      }     
    }
    /// <summary>
    /// 产品栏目列表（2级分列显示）
    /// </summary> 
    /// <param name="itemsBr">多少项后换行</param> 
    /// <param name="StrBr">换行符：如$br$，不用不填写</param> 
    /// <returns> </returns>
    public string ArticleClass2Col(int itemsBr, string StrBr)
    {
       
        // PageSize comes from the article_class_pageItems app setting. A missing or non-integer
        // setting throws here, outside any try, and a value of 0 makes the modulo below throw.
        PageSize = System.Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["article_class_pageItems"].ToString());//得到每页记录数
        current_view_page=1;

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // The count is scoped to classid, or to DBNull when classid is null.
        SqlCommand sql查找记录Command = new SqlCommand("select count(articleid) as totalNo from Lt_article_data where classid=@classid", Conn);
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
        // PageCount is rounded up. For example, 23 records with PageSize 10 leave remainder 3,
        // giving 2 + 1 = 3 pages, while 20 records give exactly 2.
        if (RecordCount % PageSize == 0)
        {
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }
        // The page query value replaces the default of 1 only when Check_Integer does not return
        // "0". The raw value is then converted, so page=3 gives current_view_page 3.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
        }
        // A page beyond the last one redirects to the site root. An empty category has PageCount
        // 0, and its page 1 shows the empty list.
        if(PageCount<current_view_page&&current_view_page>1)
        {
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }
        // Second_DataBind opens connections of its own. Conn here only serves the count query and
        // is closed after the pager is built.
        string stringclasslist = Second_DataBind(PageSize, current_view_page, itemsBr, StrBr);

        // The pager links back to article_class.aspx with the same id. "Pre" and "Next" are the
        // labels passed to ConnClass.BuildPager.
        ArticlePageLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "article_class.aspx?id=" + classid + "", "Pre", "Next");//构建分页导航条

        Conn.Close();
        Conn = null;

        return stringclasslist;

    }
    /// <summary>
    /// 子类数据
    /// </summary>
    /// <param name="PageSize"></param>每页记录数
    /// <param name="current_page_"></param>当前页
    /// <param name="itemsBr"></param>多少项后换行
    /// <param name="StrBr"></param>换行符
    /// <returns></returns>
    public string Second_DataBind(int PageSize, int current_page_, int itemsBr, string StrBr)
    {
        string stringclass = null;
        string strclassnav = null;
        string liststring = null;
        string class_nav = null;
        string _item1 = null;


        try
        {
            // Reads the current page of articles through the prodcu_PageList stored procedure. The
            // WHERE text passed to it is built by concatenating the classid field, and the rows
            // are taken from the first table of the filled DataSet.
            SqlConnection sqlsclass = new SqlConnection(Conn_class.Return_Conn());
            sqlsclass.Open();

            SqlDataAdapter Lt_DataAdapter = new SqlDataAdapter("prodcu_PageList", sqlsclass);
            Lt_DataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_article_data");
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@Tbid", "articleid");
            Lt_DataAdapter.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classid + "");

            DataSet Lt_DataSet = new DataSet();
            Lt_DataAdapter.Fill(Lt_DataSet);
            if (Lt_DataSet != null)
            {
                int m = 0;



                // The template is cut around the <!--<2--> and <!--2>--> markers. The part before
                // the start marker is the heading with $_item0, and the part after the end marker
                // closes the list. The marked section, wrapped again in its markers, is repeated
                // once per article.
                string Lt_Htmlreads = System_object.ReadFile(Server.MapPath("~/template/article_class.html"));


                class_nav = System_object.GetPreString(Lt_Htmlreads, "<!--<2-->");
                _item1 = System_object.GetEndString(Lt_Htmlreads, "<!--2>-->");

                string Lt_ListMode = "<!--<2-->" + System_object.GetsubString(Lt_Htmlreads, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_article_class where classid=@classid", Conn_);
                Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Output is built only if the category row exists in Lt_article_class. Otherwise
                // stringclass stays null and null is returned.
                if (sql数据读取Reader.Read())
                {
                    strclassnav = class_nav.Replace("$_item0", sql数据读取Reader["class_name"].ToString().Trim());

                    for (int i = Lt_DataSet.Tables[0].Rows.Count, j = 0; j < i; j++)
                    {
                        DataRow Lt_Row = Lt_DataSet.Tables[0].Rows[j];
                        //判断加换行符
                        m++;
                        // m counts the articles written so far. Each article's item copy gets a
                        // link to article.aspx whose title attribute and text are the article
                        // title.
                        liststring = liststring + Lt_ListMode.Replace("$_item1", "<a href=\"article.aspx?id=" + Lt_Row["articleid"].ToString().Trim() + "\" title=\"" + Lt_Row["article_title"].ToString().Trim() + "\">" + Lt_Row["article_title"].ToString().Trim() + "</a>");
                        // StrBr and a carriage return follow every itemsBr-th item; itemsBr 3
                        // inserts after items 3, 6 and 9, and an empty StrBr adds nothing. An
                        // itemsBr of 0 makes the modulo throw, and the catch then returns null.
                        if (m >= itemsBr)
                        {
                            if (m % itemsBr == 0)
                            {
                                if (StrBr != "")
                                {
                                    liststring = liststring + StrBr + "\r";
                                }
                            }
                        }
                    }
                    // The category heading, the items and the closing template part are joined
                    // into the result.
                    stringclass = stringclass + strclassnav + liststring + _item1;
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();

                Conn_.Close();
                Conn_ = null;
            }
            sqlsclass.Close();
            sqlsclass = null;
            return stringclass;

        }
        catch (Exception)
        {
            // Any exception from the procedure call, the template read or the category lookup is
            // turned into a null result for ArticleClass2Col.
            return null;

        }

    }
}
