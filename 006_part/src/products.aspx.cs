using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;


public partial class publish_products : System.Web.UI.Page  //WebPage 自定义通用函数类
{
    /// <summary>
    /// Supplies the file reading, marker-based substring helpers and integer check that the
    /// builders call.
    /// </summary>
    SysClass    System_object = new SysClass();
    ConnClass Conn_class=new ConnClass();
    /// <summary>
    /// Set only on the first load of the page, so it stays null during a postback, because each
    /// request gets a new page instance.
    /// </summary>
    public string[] WebPageKeyWords;   
    public string[] pageWords;
    
    /// <summary>
    /// ProductList1, ProductClass and NewsPro1Col each assign Conn and set it back to null after
    /// closing it. Second_DataBind declares a local Conn that hides this field.
    /// </summary>
    public SqlConnection Conn;
    /// <summary>
    /// Holds the third-level connection inside ProductClass. At that point the catalog and
    /// second-level readers are still open, and an open reader keeps its connection busy, so each
    /// level has its own connection.
    /// </summary>
    public SqlConnection Conn_;
	public SqlCommand    Lt_SqlCommand; 
    public SqlCommand    Lt_SqlCommand_; 
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

	/// <summary>
	/// ProductList1 fills RecordCount, PageCount and current_view_page and then hands them to the
	/// pager builder.
	/// </summary>
	public int RecordCount,PageCount,CurrentPage,i;
	public int PageSize;
	public int current_view_page;  
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {          
            WebPageKeyWords = Conn_class.WebPageWords("products.aspx");
            WebCopyRight.Text = Conn_class.getWebCopyRight();   //版权信息 
        } //if
    }//Page_Load

	///产品列表
    ///参数：文字长度，图片宽度，图片高度
    public string ProductList1(int Textlenth, int Pic_width, int Pic_height)
    {
        // The page size comes from the product_class_pageItems app setting. ProductList1 has no
        // catch, so a missing key or a value of 0 throws out of the method, the second when the
        // modulo below divides by zero.
        PageSize = System.Convert.ToInt32(ConfigurationManager.AppSettings["product_class_pageItems"].ToString()); //分页
        // Page 1 is used unless the query string supplies a valid page.
        current_view_page = 1;
       
        //计算记录总数
        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // This local command and reader hide the fields with the same names.
        SqlCommand Lt_SqlCommand = new SqlCommand("select count(productid) as totalNo " 
        +"from Lt_products", Conn);
        SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        if (sql数据读取Reader.Read() == true)
        {
            RecordCount = int.Parse(sql数据读取Reader["totalNo"].ToString());
        }
        else
        {
            RecordCount = 0;
        }
        // The reader and command are released before the page arithmetic. The page count is the
        // ceiling of RecordCount / PageSize: 45 products at 10 per page give 4 full pages plus a
        // remainder, so 5, while 40 give exactly 4 and 0 give 0.
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();

        // 由计算的页面数  
        if (RecordCount % PageSize == 0)
            PageCount = RecordCount / PageSize;
        else
            PageCount = (RecordCount / PageSize) + 1;

        // 检查是否是有效的当前页  
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
        {
            // The page value is used only when Check_Integer does not return "0" for it.
            // Convert.ToInt32 then parses it, and a value it cannot parse throws out of
            // ProductList1.
            current_view_page = System.Convert.ToInt32(Request.QueryString["page"]);
        }

        // 如果页面越界则转到首页  
        if (PageCount < current_view_page && current_view_page > 1)
        {
            // With 5 pages, page=7 redirects to the site root. Page 1 never redirects, so an empty
            // product table still renders. The connection is closed first because
            // Response.Redirect ends the response and the code after it does not run.
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }

        // The rows come through a separate connection inside Second_DataBind. That method returns
        // null on failure, and the null is passed on unchanged.
        string MstPageList = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);
        // The pager markup goes to the ProductsPageLink label as a side effect, and only this
        // method sets it.
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize,"products","Pre","Next");

        Conn.Close();
        Conn = null;
        return MstPageList;
    }

	/// <summary>
	/// Fetches one page of rows from the stored procedure prodcu_PageList, with view
	/// Lt_products_view, key productid and an empty filter. Each row is rendered through the
	/// repeating block of ProductList1.html. The PageSize parameter hides the field of the same
	/// name, and any exception makes the method return null.
	/// </summary>
	public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string item0,item1;
        string modle_class = null;
        string modle_center = null;
        string Q_replace = null;
        string Q_sql = null;

        string Pic_class_str = null;
        string Conten = null;

        string Html_Top = null;
        string Html_Bottom = null;

        string ContentResult = null;

        try
        {
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            SqlDataAdapter MyCommand = new SqlDataAdapter("prodcu_PageList",Conn);
            MyCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            MyCommand.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            MyCommand.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_products_view");
            MyCommand.SelectCommand.Parameters.AddWithValue("@Tbid", "productid");
            MyCommand.SelectCommand.Parameters.AddWithValue("@Where", "");
            
            DataSet MyDataSet = new DataSet();
            MyCommand.Fill(MyDataSet);
            if (MyDataSet != null)
            {
                modle_class = System_object.ReadFile(Server.MapPath("~/template/ProductList1.html")); //读入模板文件
                // The repeating block is the text between the markers, wrapped again in them. Each
                // row's copy keeps the markers until they are stripped after the loop.
                modle_center = "<!--<1-->" + System_object.GetsubString(modle_class, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                // The head is everything before the first marker, and the tail is everything after
                // the closing marker.
                Html_Top = System_object.GetPreString(modle_class, "<!--<1-->");
                Html_Bottom = System_object.GetEndString(modle_class, "<!--1>-->");
                // Only the first result set of the procedure is used. If there is no result set,
                // the indexing throws and the method returns null.
                int rowcount = MyDataSet.Tables[0].Rows.Count;
                for (int j = 0; j < rowcount; j++)
                {
                    Q_replace = modle_center;
                    DataRow MyRow = MyDataSet.Tables[0].Rows[j];

                    // product_pices holds '|'-separated paths, and only the first is shown. A
                    // value longer than 2 characters with no '|' is used whole.
                    if (MyRow["product_pices"].ToString().Trim().Length > 2)
                    {
                        Pic_class_str = MyRow["product_pices"].ToString().Trim();
                        if (Pic_class_str.IndexOf("|") >= 0)
                        {
                            Pic_class_str = Pic_class_str.Substring(0, Pic_class_str.IndexOf("|"));
                        }
                    }
                    else
                    {
                        Pic_class_str = "/product/images/product_demo.gif";
                    }

                    // Tags are stripped with a regex, then the text is cut to lenth characters.
                    // With lenth 50, a 120-character remark keeps its first 50 characters.
                    Conten = Regex.Replace(MyRow["product_remark"].ToString(), "<[^>]*>", "");
                    if (Conten.Length > lenth)
                    {
                        Conten = Conten.Substring(0, lenth);
                    }
                    // $_item1 becomes the picture, linked to /html/product_{productid}.html, sized
                    // by Pic_width and Pic_height, with the trimmed name as both title and alt.
                    item0 = "<a href=\"/html/product_" + MyRow["productid"].ToString() + ".html\" title=\"" 
                    + MyRow["product_name"].ToString().Trim()+"\"><img src=\"" + Pic_class_str + "\" width=\"" 
                   + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" 
                   + MyRow["product_name"].ToString().Trim() + "\" /></a>";
                    Q_replace = Q_replace.Replace("$_item1", item0);
                 
                    item1 = "<a href=\"/html/product_" + MyRow["productid"].ToString() + ".html\" title=\""
                    +MyRow["product_name"].ToString().Trim()+"\">" + MyRow["product_name"].ToString().Trim() + "</a>";
                    Q_replace = Q_replace.Replace("$_item2", item1);
                    Q_replace = Q_replace.Replace("$_item3", Conten);
                    // The price is the text of product_price2 with the ￥ sign before it and a
                    // literal ".00" after it, so 128 shows as ￥128.00.
                    Q_replace = Q_replace.Replace("$_item4", "￥" + MyRow["product_price2"].ToString() + ".00");
                    
                    // Rows are appended in the order the procedure returns them.
                    Q_sql += Q_replace;
                }
            }
            Conn.Close();
            Conn = null;
            // When the page has no rows Q_sql is still null, and the list is then empty.
            Q_sql = (Q_sql ?? "").Replace("<!--<1-->", "");
            Q_sql = Q_sql.Replace("<!--1>-->", "");
            // CRLF pairs are removed so the rows form one line. Html_Top and Html_Bottom keep
            // their own line breaks.
            Q_sql = Q_sql.Replace("\r\n", "");

            ContentResult = Html_Top + Q_sql + Html_Bottom;
        }
        catch (Exception)
        {
            ContentResult = null;
        }
        return ContentResult;
    }

    /// <summary>
    /// Passes the page name on to Conn_class and returns its advertising markup unchanged.
    /// </summary>
    public string getPageAdv(string pageName) //读广告
    {
        return Conn_class.getPageAdv(pageName);
    }

      ////分类列表
    public string ProductClass(int itemsBr,string StrBr)
    {
        // Builds the category menu. For each catalog in catalog_order it fills block 1 of
        // ProductClass.html with the catalog link. It then fills block 2 once for each
        // second-level class (parentid 0) and once for each of that class's direct children, with
        // each parent followed by its children.
        string item0;
        string part1 = null;
        string show_list_sub = null;
        string catalogid = null;
        string classid = null;
        int count = 0;
        string Html_Top = null;
        string Html_Bottom = null;
        string ContentResult = null;
        string Html_Model = null;
        string part_Top = null;               
        string part_Bottom = null;
        try
        {         
            Html_Model = System_object.ReadFile(Server.MapPath("~/template/ProductClass.html"));
            Html_Top = System_object.GetPreString(Html_Model, "<!--<1-->");
            Html_Bottom = System_object.GetEndString(Html_Model, "<!--1>-->");
            // Block 2 is replaced inside item0 near the end of the catalog loop, so the sub-links
            // appear only if block 2 lies inside block 1 in the template.
            part_Top = "<!--<1-->" + System_object.GetsubString(Html_Model, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            part_Bottom = "<!--<2-->" + System_object.GetsubString(Html_Model, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

             //////////////////////////////////////loop_list1
            SqlConnection Catalog_Conn = new SqlConnection(Conn_class.Return_Conn());
            Catalog_Conn.Open();
            SqlCommand Catalog_SqlCommand = new SqlCommand("select * from Lt_catalog  order by catalog_order ASC", Catalog_Conn);
            SqlDataReader Catalog_Reader = Catalog_SqlCommand.ExecuteReader();          
            while (Catalog_Reader.Read())
            {
                // The link counter and sub-list start afresh for each catalog, so line breaks are
                // counted per catalog.
                count = 0;
                show_list_sub = null;
                // Despite its name, catalogid holds catalog_name, which is used as the link text
                // and title. The catalogid column goes into the URL /html/catalog_{id}_1.html.
                catalogid = Catalog_Reader["catalog_name"].ToString().Trim();
                item0 = part_Top.Replace("$_item0", "<a href=\"/html/catalog_" + Catalog_Reader["catalogid"].ToString().Trim() + "_1.html\" title=\"" + catalogid + "\">" + catalogid + "</a>");
               
                //次级菜单
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid"
                + " and parentid=0 order by class_order ASC", Conn);
                // The current catalog row's id is bound as a parameter to select its top-level
                // classes.
                Lt_SqlCommand.Parameters.AddWithValue("@catalogid", Catalog_Reader["catalogid"]);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();                
                while (sql数据读取Reader.Read())
                {
                    count = count + 1;
                    classid = sql数据读取Reader["classid"].ToString().Trim();
                    show_list_sub = show_list_sub + part_Bottom.Replace("$_item1", "<a href=\"/html/class_" 
                    + sql数据读取Reader["classid"].ToString().Trim() + "_1.html\" title=\""
                    + sql数据读取Reader["class_name"].ToString().Trim() + "\">" 
                   + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                   
                    // StrBr goes in after every itemsBr-th link, counting second- and third-level
                    // links together. With itemsBr 4 it follows links 4, 8, 12. An itemsBr of 0
                    // makes the modulo throw, and the menu becomes an empty string.
                    if ((count >= itemsBr) && ((count % itemsBr) == 0) && (StrBr != ""))
                    {
                        count = 0;
                        // The "\r" after StrBr stays in the final markup, because the later
                        // cleanup removes only "\r\n" pairs.
                        show_list_sub = show_list_sub + StrBr + "\r";
                    }

                    //三级菜单
                    Conn_ = new SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    Lt_SqlCommand_ = new SqlCommand("select * from Lt_catalog_class where catalogid=@catalogid"
                    + " and parentid=@parentid order by class_order ASC", Conn_);
                    Lt_SqlCommand_.Parameters.AddWithValue("@catalogid", Catalog_Reader["catalogid"]);
                    // parentid is bound to the current second-level classid, so only its direct
                    // children are read. No deeper level is fetched.
                    Lt_SqlCommand_.Parameters.AddWithValue("@parentid", sql数据读取Reader["classid"]);
                    sql数据读取Reader_ =Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                         count = count + 1;                      
                        show_list_sub = show_list_sub + part_Bottom.Replace("$_item1", "<a href=\"/html/class_"
                        + sql数据读取Reader_["classid"].ToString().Trim() + "_1.html\" title=\"" 
                        + sql数据读取Reader_["class_name"].ToString().Trim() + "\">" 
                        + sql数据读取Reader_["class_name"].ToString().Trim() + "</a>");                        
                      
                            if ((count >= itemsBr) && ((count % itemsBr) == 0) && (StrBr != ""))
                            {
                                count = 0;
                                show_list_sub = show_list_sub + StrBr + "\r";
                            }
                    } //while
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    Conn_.Close();
                    Conn_ = null;
                }// while (sql数据读取Reader.Read())      
                sql数据读取Reader.Close();             
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                // Block 2 in the catalog block is swapped for the built sub-list. When a catalog
                // has no classes, show_list_sub is null and String.Replace removes block 2
                // entirely.
                part1 = part1 + item0.Replace(part_Bottom, show_list_sub);
            } //while
            Catalog_Reader.Close();
            Catalog_SqlCommand.Dispose();
            Catalog_Conn.Close();
            Catalog_Conn = null;
            // part1 is null when there are no catalogs. Markers of both blocks are then removed
            // from whatever was built.
            part1 = (part1 ?? "").Replace("<!--<1-->", "");
            part1 = part1.Replace("<!--1>-->", "");
            part1 = part1.Replace("\r\n", "");
            part1 = part1.Replace("<!--<2-->", "");
            part1 = part1.Replace("<!--2>-->", "");
            part1 = part1.Replace("\r\n", "");
            
            ContentResult = Html_Top + part1 + Html_Bottom;
        }
        catch (Exception)
        {
            // On any failure an empty string is returned as the menu markup.
            ContentResult = "";
        }

        return ContentResult;
    }

    //新闻列表1
    public string NewsPro1Col(string classid,string noclassid,int showItem,int Pic_width)
    {
        // Lists articles from Lt_article_data_view, newest articleid first. The list can be
        // limited to showItem rows, restricted to one classid and can exclude the noclassid list.
        // Each row becomes either a picture link or a title link.
        string Q_sql = null;
        string Q_replace = null;
        string Q_Pic_replace = null;
        string Q_list = null;
        string item1,get_row;
        bool   sof_noclassid = false;
        string[] modle_arr;
        
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                // noclassid is pasted into the SQL text rather than bound, so only a
                // comma-separated list of integers such as "3, -1,12" passes; anything else
                // throws, and the catch returns an empty string.
                if (!Regex.IsMatch(noclassid, @"^\s*-?\d+\s*(,\s*-?\d+\s*)*$"))
                {
                    throw new ArgumentException("noclassid");
                }
                sof_noclassid = true;
            }

            if (showItem > 0)
            {
                // With showItem 5 the query starts "select  top 5 * ...". A value of 0 or less
                // lists every matching row.
                get_row = " top " + showItem + " ";
            }
            else
            {
                get_row = "";
            }
            // One of four query shapes is chosen, depending on whether classid and noclassid are
            // given.
            if (classid == "" || classid == null)
            {
                if (sof_noclassid == true)
                {
                    Q_sql = "select " + get_row + "* from Lt_article_data_view where classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    Q_sql = "select " + get_row + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (sof_noclassid == true)
                {
                    Q_sql = "select " + get_row + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    Q_sql = "select " + get_row + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }
            // Element 1 is the repeating part and element 0 the whole template. The Replace at the
            // end finds element 1 inside element 0, so element 1 must be a substring of element 0.
            modle_arr = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"),1);
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(Q_sql, Conn);
            if (classid != "" && classid != null)
            {
                // classid is bound only in the branches whose query text contains @classid.
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();           
            while(sql数据读取Reader.Read())
            {
                Q_replace = modle_arr[1];
                Q_replace = Q_replace.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
                   
                // A picture is shown when image_title is not "0" and article_image1 is not empty.
                // The picture gets only a width, so the browser scales its height.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0"
                    && sql数据读取Reader["article_image1"].ToString().Trim() != null 
                    && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    Q_Pic_replace = "<a href=\"/html/article_" 
                    + sql数据读取Reader["articleid"].ToString() + ".html\">"
                    + "<img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width
                    + "\" border=\"0\" alt=\"" 
                    + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    Q_replace = Q_replace.Replace("$_item1", Q_Pic_replace);
                }
                else
                {
                    Q_replace = Q_replace.Replace("$_item1","<a href=\"/html/article_"
                    +sql数据读取Reader["articleid"].ToString()+".html\" title=\"" 
                    + sql数据读取Reader["article_title"].ToString().Trim() + "\">" 
                    + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                // Each item is followed by "\r".
                Q_list = Q_list + Q_replace+ "\r";
                
                /////////图文读取结束
           
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn=null;
                
            // With no rows Q_list is null, so the repeating part is removed and the template comes
            // back with an empty list.
            modle_arr[0] = modle_arr[0].Replace(modle_arr[1], Q_list);                     //组合
                 
            item1= modle_arr[0];
            
        }
        catch (Exception)
        {
            // Any failure, including a rejected noclassid, gives an empty string.
            item1 = "";
        }
        
        return item1;
    }

}
