/*
 * Builds the photo listing for one gallery category. Page_Load reads the category id from the
 * query string, looks it up in Lt_photo_type and puts that category's name into the page keywords.
 * PhotoList3 then counts the category's photos, works out the page count, checks the requested
 * page and calls Second_DataBind, which fetches one page of rows through the prodcu_PageList
 * stored procedure and fills the PhotoList2.html template. PhotoClass renders the category list
 * from PhotoClass.html, and NewsPro1Col renders an article list from NewsPro1Col.html. The listing
 * methods read the classid field that Page_Load sets, so they must run after it in the same
 * request.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

public partial class publish_photo_class : System.Web.UI.Page 
{
    //以下连接数据对象及数据读取对象为了避免重复，因此加以声明为公共变量
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    /// <summary>
    /// Page_Load, PhotoList3 and NewsPro1Col share Conn, Lt_SqlCommand and sql数据读取Reader. Each of
    /// them opens, uses, closes and nulls these in turn. PhotoClass uses Conn_ and the underscored
    /// command and reader.
    /// </summary>
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    //以下定义的是用来分页的公共变量
    public int RecordCount;
    /// <summary>
    /// PhotoList3 writes RecordCount, PageCount, PageSize and current_view_page on each call, and
    /// the pager it builds reads the same values.
    /// </summary>
    public int PageCount;
    public int CurrentPage;
    public int i;
    public int PageSize;
    public int current_view_page;
    /// <summary>
    /// Category id kept as a string. Page_Load sets it when the id query value is present, and it
    /// stays null when id is missing or empty.
    /// </summary>
    public string classid;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The value returned by Check_Integer is stored unchanged. It is later bound as a
                // SQL parameter or parsed to an int.
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_photo_type where ptypeid=@ptypeid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@ptypeid", classid);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // Only the first matching row is read. Its photo_type overwrites element 0 of the
                // keyword array; with no match the array stays as WebPageKeyWords returned it.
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

    //独立自定义函数PhotoList3，分页显示当前分类的相册图片
    public string PhotoList3(int Textlenth, int Pic_width, int Pic_height)
    {
        // Returns the HTML for the requested page and, as a side effect, sets ProductsPageLink to
        // the pager. A missing photo_class_pageItems key throws on ToString, and a value of 0
        // makes the modulus below throw. No try surrounds this method.
        PageSize = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["photo_class_pageItems"].ToString());
        current_view_page = 1;
        Conn = new SqlConnection(Conn_class.Return_Conn());

        Conn.Open();
        // Counts only the photos whose classid equals the category id from Page_Load.
        SqlCommand comm = new SqlCommand("select count(photoid) as totalNo from Lt_photo_data where classid=@classid", Conn);
        comm.Parameters.AddWithValue("@classid", classid);
        SqlDataReader dr = comm.ExecuteReader();
        if (dr.Read())
            RecordCount = int.Parse(dr["totalNo"].ToString());
        else
            RecordCount = 0;
        dr.Close();
        comm.Dispose();

        // Ceiling division: 25 photos at PageSize 10 give 25 % 10 = 5, so PageCount is 25 / 10 + 1
        // = 3. 20 photos give exactly 2.
        if (RecordCount % PageSize == 0)
            PageCount = RecordCount / PageSize;
        else
            PageCount = RecordCount / PageSize + 1;

        // current_view_page stays 1 when there is no page query value or when Check_Integer
        // returns "0" for it. Otherwise the query value is converted to an int.
        if (Request.QueryString["page"] != null && System_object.Check_Integer(Request.QueryString["page"]) != "0")
            current_view_page = Convert.ToInt32(Request.QueryString["page"]);
        // With no photos PageCount is 0, and page 1 shows the empty list. Response.Redirect ends the
        // response here, so the data bind and pager below do not run.
        if(PageCount<current_view_page&&current_view_page>1){
            Conn.Close();
            Conn = null;
            Response.Redirect("/");
        }
        // Second_DataBind opens its own connection. The field Conn opened above stays open until
        // the pager is built.
        string Str = Second_DataBind(PageSize, current_view_page, Textlenth, Pic_width, Pic_height);

        // The pager base name carries the category, so category 12 gives "photo_class_12", with
        // Pre and Next as the link texts.
        ProductsPageLink.Text = Conn_class.BuildPagerHtml(RecordCount, PageCount, current_view_page, PageSize, "photo_class_" + classid + "","Pre","Next");
        Conn.Close();
        Conn = null;

        return Str;
    }
    /// <summary>
    /// Renders each returned row into the repeated block of PhotoList2.html and returns head, rows
    /// and tail joined. It returns null if anything inside throws.
    /// </summary>
    public string Second_DataBind(int PageSize, int current_page_, int lenth, int Pic_width, int Pic_height)
    {
        string Open_tag = null;
        string PageString = null;
        string Pic_string = null;
        string Pic_content = null;
        string Pic_content_ = null;
        string Read_more = null;
        string Strline_last = null;
        string retuStr = null;

        try
        {
            // This local Conn hides the field, so it is a separate connection from the one
            // PhotoList3 holds open.
            SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn()); //建立数据库连接
            Conn.Open();

            int classidValue;
            // TryParse leaves 0 when classid is null or not numeric, so the filter becomes
            // classid=0. Category "12" gives classid=12.
            int.TryParse(classid, out classidValue);

            SqlDataAdapter Comm = new SqlDataAdapter("prodcu_PageList", Conn);
            Comm.SelectCommand.CommandType = CommandType.StoredProcedure;
            Comm.SelectCommand.Parameters.AddWithValue("@PageNo", current_page_);
            Comm.SelectCommand.Parameters.AddWithValue("@PageSize", PageSize);
            Comm.SelectCommand.Parameters.AddWithValue("@TbName", "Lt_photo_data");
            Comm.SelectCommand.Parameters.AddWithValue("@Tbid", "photoid");
            Comm.SelectCommand.Parameters.AddWithValue("@Where", "classid=" + classidValue + "");

            DataSet myDataSet = new DataSet();
            Comm.Fill(myDataSet);

            if (myDataSet != null)
            {
                string ContentStr = System_object.ReadFile(Server.MapPath("~/template/PhotoList2.html"));
                // The text between the start and end markers, wrapped back in them, is the
                // per-photo block. One copy of it is made per row.
                string Strline = "<!--<1-->" + System_object.GetsubString(ContentStr, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
                // The template text before the start marker and after the end marker frames the
                // rendered rows in the result.
                Read_more = System_object.GetPreString(ContentStr, "<!--<1-->");
                Strline_last = System_object.GetEndString(ContentStr, "<!--1>-->");

                int Conthrows = myDataSet.Tables[0].Rows.Count;
                for (int i = 0; i < Conthrows; i++)
                {
                    PageString = Strline;
                    // Fill names its first table "Table", so this is the same table whose rows
                    // were counted through Tables[0].
                    DataRow myrow = myDataSet.Tables["Table"].Rows[i];
                    Pic_string = myrow["photo_image1"].ToString().Trim();
                    Pic_content = System.Text.RegularExpressions.Regex.Replace(myrow["photo_content"].ToString(), "<[^>]*>", "");
                    // Tags are stripped, then a text longer than lenth is cut to lenth. With lenth 50,
                    // an 80-character text becomes at most 50 characters; a 30-character one stays whole.
                    if(myrow["photo_content"].ToString().Length>lenth){
                        if (Pic_content.Length > lenth)
                            Pic_content = Pic_content.Substring(0, lenth);
                    }
                    // $_item1 becomes an image linking to /html/photo_{photoid}.html, sized by
                    // Pic_width and Pic_height and titled with the trimmed photo_title. $_item2
                    // becomes a text link to the same page.
                    Open_tag = "<a href=\"/html/photo_" + myrow["photoid"].ToString() + ".html\" title=\"" + myrow["photo_title"].ToString().Trim() + "\"><img class=\"Lt_photoico\" src=\"" + Pic_string + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + myrow["photo_title"].ToString().Trim() + "\" /></a>";
                    PageString = PageString.Replace("$_item1", Open_tag);
                    PageString = PageString.Replace("$_item2", "<a href=\"/html/photo_" + myrow["photoid"].ToString() + ".html\" title=\"" + myrow["photo_title"].ToString().Trim() + "\">" + myrow["photo_title"].ToString().Trim() + "</a>");
                    PageString = PageString.Replace("$_item3", Pic_content);
                    Pic_content_ = Pic_content_ + PageString;
                }
            }
            Conn.Close();
            Conn = null;

            // With no rows Pic_content_ is still null, and the list is then empty.
            Pic_content_ = (Pic_content_ ?? "").Replace("<!--<1-->", "");
            // The markers left in each row copy and all CRLF pairs are removed before the head and
            // tail are added.
            Pic_content_ = Pic_content_.Replace("<!--1>-->", "");
            Pic_content_ = Pic_content_.Replace("\r\n", "");
            retuStr = Read_more + Pic_content_ + Strline_last;
        }
        catch (Exception err)
        {
            // A failed query, template read or row gives null here, while PhotoClass and
            // NewsPro1Col give an empty string.
            retuStr = null;
        }
        finally
        {

        }
        return retuStr;
    }
    //获取页面广告
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }

    //独立自定义函数PhotoClass，显示相册分类信息!
    public string PhotoClass(int itemsBr,string StrBr)
    {
        string OutStr = null;
        string Read_more = null;
        string Read_more_ = null;
        int n = 0;
        try
        {
            // Lists every row of Lt_photo_type in ascending photo_typeorder. Each row fills the
            // PhotoClass.html row block, framed by the template text outside the markers.
            string ContentStr = System_object.ReadFile(Server.MapPath("~/template/PhotoClass.html"));
            Read_more = System_object.GetPreString(ContentStr, "<!--<1-->");
            Read_more_ = System_object.GetEndString(ContentStr, "<!--1>-->");
            string Strline = "<!--<1-->" + System_object.GetsubString(ContentStr, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            OutStr = null;	//OutStr为最后要输出的内容变量
            n = 0;

            Conn_ = new SqlConnection(Conn_class.Return_Conn());
            Conn_.Open();

            Lt_SqlCommand_ = new SqlCommand("select * from Lt_photo_type order by photo_typeorder ASC", Conn_);
            sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();

            while (sql数据读取Reader_.Read())
            {
                n = n + 1;
                // Each category links to page 1 of its own listing: ptypeid 5 gives
                // /html/photo_class_5_1.html, with photo_type as both title and text.
                OutStr = OutStr + Strline.Replace("$_item1", "<a href=\"/html/photo_class_" + sql数据读取Reader_["ptypeid"].ToString().Trim() + "_1.html\" title=\"" + sql数据读取Reader_["photo_type"].ToString().Trim() + "\">" + sql数据读取Reader_["photo_type"].ToString().Trim() + "</a>");
                // Inserts StrBr after every itemsBr-th category: with itemsBr 4, after the 4th,
                // the 8th and so on. An empty StrBr adds none. itemsBr 0 throws
                // DivideByZeroException, and the catch returns an empty string.
                if(n >= itemsBr && n % itemsBr == 0 && StrBr != ""){
                    OutStr = OutStr + StrBr + "\r";
                }
            }
            sql数据读取Reader_.Close();
            Lt_SqlCommand_.Dispose();
            Conn_.Close();
            Conn_ = null;

            ContentStr = ContentStr.Replace("<!--<1-->", "");
            ContentStr = ContentStr.Replace("<!--1>-->", "");
            ContentStr = ContentStr.Replace("\r\n", "");
            // OutStr stays null when there are no categories, so the result is then just the
            // template head and tail.
            OutStr = Read_more + OutStr + Read_more_;

        }
        catch (Exception)
        {
            // On failure an empty string is returned in place of the category list.
            OutStr = "";
        }
        finally
        {

        }
		
        return OutStr;
    }
	
	//独立自定义函数NewsPro1Col，显示文章标题、时间及图片
    public string NewsPro1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string Strsql = null;
        string TopNumber = null;
        string Open_tag = null;
        string Open_tag_ = null;
        string image_show = null;
        bool noclassid_ = false;
        string[] noclassidList = null;
        string noclassidParams = null;
        string[] Read_more;
        string return_str;
        
        try
        {
            // A comma list of excluded ids gives one placeholder per entry. "3, 7" yields
            // @noclassid0,@noclassid1, and the values bound below are trimmed to "3" and "7".
            if(noclassid!="" && noclassid!=null){
                noclassid_ = true;
                noclassidList = noclassid.Split(',');
                for (int k = 0; k < noclassidList.Length; k++)
                {
                    noclassidParams = noclassidParams + (k > 0 ? "," : "") + "@noclassid" + k;
                }
            }

            if (showItem > 0)
            {
                // showItem 5 gives " top 5 ". Zero or a negative value leaves TopNumber null,
                // which concatenates as empty and applies no row limit.
                TopNumber = " top " + showItem + " ";
            }

            // Four query shapes follow from whether classid and noclassid are given. Each sorts by
            // articleid, highest first.
            if (classid == "" || classid == null)
            {
                if (noclassid_ == true)
                {
                    Strsql = "select " + TopNumber + "* from Lt_article_data_view where classid not in(" + noclassidParams + ") order by articleid desc";
                }
                else
                {
                    Strsql = "select " + TopNumber + "* from Lt_article_data_view order by articleid desc";
                }
            }
            else
            {
                if (noclassid_ == true)
                {
                    Strsql = "select " + TopNumber + "* from Lt_article_data_view where classid=@classid and classid not in(" + noclassidParams + ") order by articleid desc";
                }
                else
                {
                    Strsql = "select " + TopNumber + "* from Lt_article_data_view where classid=@classid order by articleid desc";
                }
            }

            // By its use below, element 1 is the per-article block and element 0 is the template
            // text that contains it.
            Read_more = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(Strsql, Conn);
            if (classid != "" && classid != null)
            {
                // classid here is the method's parameter, which hides the page's classid field.
                // The field plays no part in this query.
                Lt_SqlCommand.Parameters.AddWithValue("@classid", classid);
            }
            if (noclassid_ == true)
            {
                for (int k = 0; k < noclassidList.Length; k++)
                {
                    Lt_SqlCommand.Parameters.AddWithValue("@noclassid" + k, noclassidList[k].Trim());
                }
            }
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            { 
            
                Open_tag = Read_more[1];
                Open_tag = Open_tag.Replace("$_item2", sql数据读取Reader["article_time"].ToString());                
                // An article shows its image only when image_title is not "0" and article_image1
                // is non-blank. Otherwise its title link fills $_item1.
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() != "")
                {
                    image_show = "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["article_image1"] + "\" width=\"" + Pic_width + "\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    Open_tag = Open_tag.Replace("$_item1", image_show);
                }
                else
                {
                    Open_tag = Open_tag.Replace("$_item1", "<a href=\"/html/article_" + sql数据读取Reader["articleid"].ToString() + ".html\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }


                Open_tag_ = Open_tag_ + Open_tag + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
            
            // The block inside the template is replaced by all the rendered articles. With no rows
            // Open_tag_ is null, and String.Replace with a null new value removes the block.
            Read_more[0] = Read_more[0].Replace(Read_more[1], Open_tag_);
            return_str = Read_more[0];
           
        }
        catch (Exception)
        {
            // Any failure in building or running the query, or in reading the template, gives an
            // empty string.
            return_str = "";
        }
        finally
        { 
            
        }
        return return_str;
    }
}
