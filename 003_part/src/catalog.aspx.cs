/*
 * Renders a product catalog page and returns HTML fragments built from HTML templates and database
 * rows. On the first, non-postback load, Page_Load reads the catalog row named by the "id" query
 * value and overrides entries of WebPageKeyWords with that catalog's title, keywords and
 * description. It also sets catalogid, which ProductList2 and Second_DataBind then use to filter
 * products. ProductList2 counts the catalog's products, works out the page count, then calls
 * Second_DataBind for one page of rows and fills the pager literal. ProductClass builds a catalog
 * and class tree, and NewsPro1Col builds an article list. Each fragment is made by cutting marked
 * blocks out of a template and replacing $_itemN placeholders per row.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class catalog : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Starts as the array from Conn_class.WebPageKeyWords(); Page_Load overwrites only indexes 0,
    /// 4 and 5 when the catalog row has values for them.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;

    /// <summary>
    /// Shared by Page_Load, ProductList2, ProductClass and NewsPro1Col; each method opens a new
    /// connection here and sets the field back to null after closing it. Conn_ and its command and
    /// reader are used only for the inner class query in ProductClass.
    /// </summary>
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;
    public int RecordCount,PageCount, CurrentPage, ItemIndex,PageSize,current_view_page;
    /// <summary>
    /// Set only in Page_Load on a non-postback request that has an id, so it stays null on
    /// postbacks or when no id is given.
    /// </summary>
    public string catalogid;

    protected publish_webtop Pager1;
    protected Literal ProductsPgeLink;
    protected Literal WebCopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            //底部版权设置
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            // With no id, the default keywords and an empty catalogid are kept, and the product
            // list is not filtered to any one catalog.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                catalogid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // The id value is concatenated into the SQL text after passing through
                // Check_Integer.
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog where catalogid=" + catalogid + "",Conn); 
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is read. An empty catalog_title falls back to
                // catalog_name for entry 0, and empty keywords or description leave the defaults
                // in place.
                if (sql数据读取Reader.Read())
                {
                    if (sql数据读取Reader["catalog_title"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["catalog_title"].ToString().Trim(); 
                    }else{
                        WebPageKeyWords[0] = sql数据读取Reader["catalog_name"].ToString().Trim(); 
                    }
                    if (sql数据读取Reader["catalog_keywords"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[4] = sql数据读取Reader["catalog_keywords"].ToString().Trim();
                    }
                    if (sql数据读取Reader["catalog_description"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[5] = sql数据读取Reader["catalog_description"].ToString().Trim();
                    }

                }
                // The reader is closed before the command and connection, so the connection is
                // free when it is closed.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
      
        }//!isPostback
    }//page_load
    
    /// <summary>
    /// Returns the HTML for one page of the current catalog's products, or null if Second_DataBind
    /// failed. As a side effect it sets RecordCount, PageCount and current_view_page and fills
    /// ProductsPgeLink.
    /// </summary>
    public string ProductList2(int Textlenth, int Pic_width, int Pic_height)
    {

        //初始化分页每页显示记录数值
        PageSize = System.Convert.ToInt32(ConfigurationManager.AppSettings["product_class_pageItems"].ToString());
        current_view_page = 1;
        //读取总记录
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand Lt_SqlCommand1 = new SqlCommand("select count(productid) as totalNo from Lt_products_view where catalogid=@catalogid", Conn);
        // The ?? turns a null catalogid into an empty parameter value, so no null is passed to the
        // count query.
        Lt_SqlCommand1.Parameters.AddWithValue("@catalogid", catalogid ?? "");
        SqlDataReader Thesqldr = Lt_SqlCommand1.ExecuteReader();
        // A COUNT query returns one row even when nothing matches, so RecordCount becomes 0 in
        // that case.
        if (Thesqldr.Read())
        {
            RecordCount = int.Parse(Thesqldr["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }    
        Thesqldr.Close();
        Lt_SqlCommand1.Dispose(); 
        //计算共有多少页
        if ((RecordCount % PageSize) == 0)
        {
            // Ceiling division, for example 25 records with PageSize 10 gives 25 % 10 = 5, so
            // PageCount = 2 + 1 = 3. Zero records gives PageCount 0. A PageSize of 0 would throw
            // here.
            PageCount = RecordCount / PageSize;
        }
        else
        {
            PageCount = RecordCount / PageSize + 1;
        }
        // The page number is taken only when Check_Integer of it does not return "0"; otherwise
        // the first page is shown.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"])!="0")
        {
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        }
        // Asking for a page past the end redirects, for example page=5 when PageCount is 3. Page 1
        // never redirects, even with 0 records.
        if (PageCount < current_view_page && current_view_page > 1)
        {
            Conn.Close();
            Conn = null;
            // Response.Redirect with one argument ends the response, so the rest of the method
            // does not run for out-of-range pages.
            Response.Redirect("/");
        }
        // Conn is still open here but is not passed on; Second_DataBind opens its own connection.
        string SecondNewsTable = Second_DataBind(PageSize, current_view_page, Textlenth,Pic_width,Pic_height);
        //分页代码=======================================================
        ProductsPgeLink.Text = Conn_class.BuildPager(RecordCount, PageCount, current_view_page, PageSize, "catalog.aspx?id=" + catalogid + "", "Pre", "Next");
   //=======================================================
        Conn.Close();
        Conn = null;

        return SecondNewsTable;
    }


    public string Second_DataBind(int PageSize, int current_page_,int lenth,int Pic_width,int Pic_height)
    {

          string temptable = null;
          string temptable1 = null;
          string pic_url = null;
          string remark_br = null;

          string tablelist = null;
          string templatePre = null, templateEnd = null;

          try
          {
              // Builds one page of product HTML from the prodcu_PageList stored procedure. It
              // returns templatePre plus the rows plus templateEnd, or null if any step throws.
              SqlConnection Conn1 = new SqlConnection(Conn_class.Return_Conn());
              Conn1.Open();
  
              //-------------------------------------------------------------------存储过程取记录
              SqlDataAdapter MyCommand = new SqlDataAdapter("prodcu_PageList", Conn1);
              MyCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
              MyCommand.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
              MyCommand.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
              MyCommand.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_products_view");
              MyCommand.SelectCommand.Parameters.AddWithValue("@Tbid", "productid");
              // The Where clause is passed as text built from catalogid. A null catalogid becomes
              // "catalogid=" because concatenating null gives an empty string.
              MyCommand.SelectCommand.Parameters.AddWithValue("@Where", "catalogid=" + catalogid + "");
              DataSet ds = new DataSet();
              MyCommand.Fill(ds);
              if (ds != null)
              {
                  //读取模版
                  string templates = System_object.ReadFile(Server.MapPath("~/template/ProductList2.html"));
                  //按模版参数切割取得3段文章列表的模版变量
                  string templateCLS = "<!--<1-->" + System_object.GetsubString(templates, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                  //==================================================================
                  templatePre = System_object.GetPreString(templates, "<!--<1-->");
                  templateEnd = System_object.GetEndString(templates, "<!--1>-->");
                  //================================================================
                  DataRow dr;
                  // Rows come back already limited to one page by the procedure's @PageNo and
                  // @PageSize, so every row returned is rendered.
                  int dt_count = ds.Tables[0].Rows.Count;
                  for (int i = 0; i < dt_count; i++)
                  {
                      // Each row starts from a fresh copy of the marked block, because the Replace
                      // calls return new strings and leave templateCLS unchanged.
                      temptable = templateCLS;
                      dr = ds.Tables[0].Rows[i];
                   //图片检测===========================================
                      if (dr["product_pices"].ToString().Trim().Length > 2)
                      {
                          // When product_pices holds several pictures joined by "|", only the
                          // first is shown, for example "a.jpg|b.jpg" gives "a.jpg". A value of 2
                          // characters or fewer after trimming falls back to the demo image.
                          pic_url = dr["product_pices"].ToString().Trim();
                          if (pic_url.IndexOf("|") >= 0) pic_url = pic_url.Substring(0, pic_url.IndexOf("|"));
                      }
                      else
                      {
                          pic_url = "/product/images/product_demo.gif";
                      }
                      //===============================================================
                      //截取指定长度的标题说明文字
                      remark_br = System.Text.RegularExpressions.Regex.Replace(dr["product_remark"].ToString(), "<[^>]*>", "");
                      // HTML tags are stripped before the length check, so lenth counts visible
                      // characters. With lenth 20, a 50-character remark keeps its first 20
                      // characters.
                      if (remark_br.Length > lenth)
                      {
                          remark_br = remark_br.Substring(0, lenth);
                      }

                      //================================================================
                      temptable1 = "<a href=\"product.aspx?id=" + dr["productid"].ToString() + "\" title=\"" + dr["product_name"].ToString().Trim() + "\"><img src=\"" + pic_url + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + dr["product_name"].ToString().Trim() + "\" /></a>";
                      // $_item1 is the image link, $_item2 the name link and $_item3 the remark.
                      // $_item4 is the price field with ".00" appended, so a value of 120 gives
                      // 120.00 after the currency sign.
                      temptable = temptable.Replace("$_item1", temptable1);
                      temptable = temptable.Replace("$_item2", "<a href=\"product.aspx?id=" + dr["productid"].ToString() + "\" title=\"" + dr["product_name"].ToString().Trim() + "\">" + dr["product_name"].ToString().Trim() + "</a>");
                      //产品说明文字
                      temptable = temptable.Replace("$_item3", remark_br);
                      //产品价格
                      temptable = temptable.Replace("$_item4", "￥" + dr["product_price2"].ToString() + ".00");
                      // Appending to a null string starts it from empty, so the first row needs no
                      // special case.
                      tablelist += temptable;

                  }//for

              }//if
                Conn1.Close();
                Conn1 = null;
                // With no rows, tablelist is still null, and the ?? keeps the Replace calls from
                // failing.
                tablelist = (tablelist ?? "").Replace("<!--<1-->", "");
                tablelist = tablelist.Replace("<!--1>-->", "");
                tablelist = tablelist.Replace("\r\n", "");
               
                // The row markers and line breaks are removed first, and the joined rows are then
                // placed between the template text kept outside the block.
                tablelist = templatePre + tablelist + templateEnd;
          }
          catch (Exception)
          {
              // Any database, template or conversion error gives null here, while ProductClass and
              // NewsPro1Col return an empty string.
              tablelist = null;
          }
        
        return tablelist;
        
    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    /// <summary>
    /// Builds a menu of every catalog, ordered by catalog_order, with its top-level classes and
    /// each of their direct child classes. After every itemsBr class links it adds StrBr and a
    /// carriage return.
    /// </summary>
    public string ProductClass(int itemsBr, string StrBr)
    {
        
          string temptable = null;
          string temptable1 = null;
          string temptable11 = null;
          string temptable2 = null;
          string temptable3 = null;
          string classid1 = null;
          int count = 0;

          string tablelist = null;
          string templatePre, templateEnd,templateCLS,templateXXX;

          try
          {
              //读取模版
              string templates = System_object.ReadFile(Server.MapPath("~/template/ProductClass.html"));
              // Block 1 is the per-catalog template and block 2 the per-class template. Block 2 is
              // expected to sit inside block 1.
              templatePre = System_object.GetPreString(templates, "<!--<1-->");
              templateEnd = System_object.GetEndString(templates, "<!--1>-->");
              //产品大类
              templateCLS = "<!--<1-->" + System_object.GetsubString(templates, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
              //产品二级分类
              templateXXX = "<!--<2-->" + System_object.GetsubString(templates, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

              // Three connections are open at once, Conn1, Conn and Conn_, because each nested
              // query runs while the outer reader is still open, and a SqlConnection allows one
              // open reader unless multiple active result sets are turned on.
              SqlConnection Conn1 = new SqlConnection(Conn_class.Return_Conn());
              Conn1.Open();
              SqlCommand myCommand1 = new SqlCommand("select * from Lt_catalog  order by catalog_order ASC", Conn1); 
              SqlDataReader Thesqldr1 = myCommand1.ExecuteReader();
              while (Thesqldr1.Read())
              {
                  // count and the class list restart for each catalog, so line breaks are counted
                  // within one catalog only.
                  count = 0;
                  temptable1 = null;
                  temptable3=Thesqldr1["catalog_name"].ToString().Trim();
                  temptable11 = templateCLS;
                  // $_item0 is the catalog link pointing back to catalog.aspx with that catalog's
                  // id.
                  temptable11 = temptable11.Replace("$_item0", "<a href=\"catalog.aspx?id=" + Thesqldr1["catalogid"].ToString().Trim() + "\" title=\"" + temptable3 + "\">" + temptable3 + "</a>");
                  //==============================================================================================
                  Conn = new SqlConnection(Conn_class.Return_Conn());
                  Conn.Open();
                  // Reads only top-level classes (parentid=0) of this catalog. Their children are
                  // read in the inner loop below.
                  Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where catalogid=" + Thesqldr1["catalogid"].ToString().Trim() + " and parentid=0 order by class_order ASC",Conn); 
                  sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                  while (sql数据读取Reader.Read())
                  {
                      // Top-level and child classes share one counter, so a break can fall between
                      // a parent and its children.
                      count++;
                      classid1 = sql数据读取Reader["classid"].ToString().Trim();
                      temptable2 = templateXXX;
                      temptable2 = temptable2.Replace("$_item1", "<a href=\"class.aspx?id=" + sql数据读取Reader["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                      //换行处理
                      temptable1 += temptable2;
                      // Because count is reset after each break, this fires when count reaches
                      // itemsBr. With itemsBr 3, StrBr follows the 3rd, 6th and 9th link. An
                      // itemsBr of 0 throws on the modulo and the catch returns "".
                      if (count >= itemsBr && count % itemsBr == 0 && StrBr != "")
                      {
                          count = 0;
                          temptable1 += StrBr + "\r";
                      }
                      //=============================================================================
                      Conn_ = new SqlConnection(Conn_class.Return_Conn());
                      Conn_.Open();
                      // Child classes are matched by parentid equal to the current top-level
                      // classid. Grandchildren are not queried.
                      Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=" + Thesqldr1["catalogid"].ToString().Trim() + " and parentid=" + classid1 + " order by class_order ASC", Conn_); 
                      sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                      // Children are appended right after their parent's link, so the output order
                      // is parent, its children, next parent.
                      while (sql数据读取Reader_.Read())
                      {
                          count++;
                          temptable2 = templateXXX;
                          temptable2= temptable2.Replace("$_item1", "<a href=\"class.aspx?id=" + sql数据读取Reader_["classid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");
                          //换行处理
                          temptable1 += temptable2;

                          if (count >= itemsBr && count % itemsBr == 0 && StrBr != "")
                          {
                              count = 0;
                              temptable1 += StrBr + "\r";
                          }
                      }//while
                      sql数据读取Reader_.Close();
                      Lt_SqlCommand_.Dispose(); 
                      Conn_.Close();
                      Conn_ = null;
                      //=============================================================
                  }//while
                  sql数据读取Reader.Close();
                  Lt_SqlCommand.Dispose(); 
                  Conn.Close();
                  Conn  = null;
                  //====================只确定3级分类=所有先替换所有调用变量==============
                  temptable1 = temptable11.Replace(templateXXX, temptable1);
                  temptable += temptable1;
                  //==================================================================
              }//while
              Thesqldr1.Close();
              myCommand1.Dispose(); 
              Conn1.Close();
              Conn1 = null;
              // Marker and line-break cleanup runs once on the joined text of all catalogs. The ??
              // covers the case where Lt_catalog is empty.
              temptable = (temptable ?? "").Replace("<!--<1-->", "");
              temptable = temptable.Replace("<!--1>-->", "");
              temptable = temptable.Replace("\r\n", "");

              temptable = temptable.Replace("<!--<2-->", "");
              temptable = temptable.Replace("<!--2>-->", "");
              temptable = temptable.Replace("\r\n", "");

              tablelist = templatePre + temptable + templateEnd;
          }
          catch (Exception)
          {
              // Any failure, including a missing template or a zero itemsBr, returns an empty
              // string instead of the partial menu.
              tablelist = ""; 
          }
        
        return tablelist;
    }//ProductClass




    //####################文章频道代码目录#######################
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // Lists articles newest first by articleid. The list can be limited to classid, exclude
        // noclassid and be capped at showItem rows. Each row shows an image link or a title link,
        // and rows are joined with "\r".
        string temptable = null;
        string temptable1 = null;
        string temptable11 = null;

        string tablelist = null;

        // An empty or null noclassid means nothing is excluded. An empty or null classid means all
        // classes are listed.
        bool Is_noclassid = false;

        string showItem_str = null;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                Is_noclassid = true;
            }
            if (showItem > 0)
            {
                // A showItem of 0 or less leaves showItem_str null, which adds nothing to the
                // query, so every matching article is returned.
                showItem_str = " top " + showItem + " ";
            }
            //===============================================
            if (classid == "" || classid == null)
            {
                // Example: classid "3", no noclassid and showItem 5 give "select  top 5 * from
                // Lt_article_data_view where classid=3 order by articleid desc".
                if (Is_noclassid == true)
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data_view where classid<>" + noclassid + " order by articleid desc";
                }
                else
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (Is_noclassid == true)
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data_view where classid=" + classid + " and classid<>" + noclassid + " order by articleid desc";
                }
                else
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data_view where classid=" + classid + " order by articleid desc";
                }
            }

            //=============================替换模版=========================
            string[] templates1 = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
            //==================================================================
            Conn = new SqlConnection(Conn_class.Return_Conn());
            // getTemplate returns the whole template at index 0 and the repeated row block at
            // index 1; only these two entries are used.
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(temptable,Conn); 
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // $_item2 is filled with article_time in the default string form of the column
                // value.
                temptable1 = templates1[1];
                temptable1 = temptable1.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                //================================================================
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() !="")
                {
                    // The image is used when image_title is not "0" and article_image1 is
                    // non-empty. Only the width is set, so the height follows the image's own
                    // proportions.
                    temptable11 = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    temptable1 = temptable1.Replace("$_item1", temptable11);
                }
                else
                {
                    temptable1 = temptable1.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                //================================================================
                tablelist += temptable1 + "\r";
            }//while
            // The reader and connection are closed before the template is put together, so the
            // connection is not held during string work.
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose(); 
            Conn.Close();
            Conn = null;
            //中间数据链表
            templates1[0] = templates1[0].Replace(templates1[1], tablelist);
            tablelist = templates1[0];
        }
        catch (Exception)
        {
            // Any failure, such as an error in the built SQL or a missing template file, gives an
            // empty string.
            tablelist = ""; 
        }

        return tablelist;
    }


    //=====================================================================
}//CLASS
