/*
 * Code-behind for a product detail page: Page_Load loads the page word list, and on the first
 * request with an "id" query value it reads the product row into the title, the keyword slots and
 * a bookmark link. It then reads the cart flag, calls ProductDedailDiv to fill the parallel
 * label/value lists and the name and price fields, and renders the comments and the buy link. The
 * connection, command and reader fields are shared by Page_Load, ProductDedailDiv and
 * NewsList1Col. ProductDedailDiv keeps a reader open on Conn_ while it uses Conn for a second
 * query, so it must not reuse Conn_ or sql数据读取Reader_ for that inner work. The image and list
 * helpers are independent and return markup strings, or null or empty strings on bad input.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


public partial class publish_product : System.Web.UI.Page
{
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] WebPageKeyWords, pageWords;
    /// <summary>
    /// ProWords and ProDataWords are parallel: entry k of each holds the label and the value of the
    /// same catalog column, in the order ProductDedailDiv reads them.
    /// </summary>
    public System.Collections.ArrayList ProWords, ProDataWords;
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;
    /// <summary>
    /// These stay null unless an id was supplied and ProductDedailDiv found the matching catalog
    /// columns; CUrl also stays null when no product row matches.
    /// </summary>
    public string ProDataType, ProductName, ProDataPrice1, ProDataPrice2, productid,CUrl;
    //**********************页面载入**********************************
    protected void Page_Load(object sender, EventArgs e)
    {

       
        // Runs on every request, postbacks included; getComments later reads entries 8 and 9 of
        // this array.
        pageWords = System_object.PageWords(11,"product.aspx",Server.MapPath("~/xml/product.xml"));
        if (pageWords == null)
        {
            // Response.Redirect(string) ends the response, so the rest of Page_Load does not run
            // when the configuration is missing.
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!IsPostBack)
        {
            //*************获取基本设置******************
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();
            //*********商品主体************************
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The id is passed through Check_Integer and then bound as a parameter; a null
                // result is sent as DBNull, which matches no product.
                productid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_products where productid=@productid", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@productid", (object)productid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                // When no product matches, the title and keywords keep their site-wide values;
                // ProductDedailDiv then redirects on the same empty result.
                if (sql数据读取Reader.Read())
                {
                    WebTitle.Text = sql数据读取Reader["product_name"].ToString().Trim();
                    if (sql数据读取Reader["tags_title"].ToString().Trim() != "")
                    {
                        // Slot 0 takes the title tag or, failing that, the product name; slots 3
                        // and 4 are only overwritten when the product has its own keywords or
                        // description.
                        WebPageKeyWords[0] = sql数据读取Reader["tags_title"].ToString().Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = sql数据读取Reader["product_name"].ToString().Trim();
                    }
                    if (sql数据读取Reader["tags_keywords"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[3] = sql数据读取Reader["tags_keywords"].ToString().Trim();
                    }
                    if (sql数据读取Reader["tags_description"].ToString().Trim() != "")
                    {
                        WebPageKeyWords[4] = sql数据读取Reader["tags_description"].ToString().Trim();
                    }
                    // For product 12 this yields "/html/product_12.html" on the requesting host,
                    // which is then wrapped in a window.external.addfavorite call titled with the
                    // product name.
                    CUrl = "http://" + Request.ServerVariables["SERVER_NAME"] + "/html/product_" + productid + ".html";
					CUrl = "javascript:window.external.addfavorite('"+CUrl+"','" + sql数据读取Reader["product_name"].ToString().Trim() + "');";
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                string cart = null;
                // The same connection is reused only after the previous reader is closed, since a
                // SqlConnection allows one open reader at a time by default; only the first config
                // row is read.
                Lt_SqlCommand = new SqlCommand("select * from Lt_sys_config", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    cart = sql数据读取Reader["thecart"].ToString().Trim();
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                //获取产品详细资料
                ProductDedailDiv(productid);
                LiteralComments.Text = getComments(productid);
                // The buy link appears only when thecart is exactly "0"; any other value, or a
                // missing config row (cart stays null), clears it.
                if (cart == "0")
                {
                    LiteralCart.Text = "<a href=\"/tocart.aspx?id=" + productid + "\"><img src=\"/images/buy.gif\" border=\"0\" /></a>";
                }
                else
                {
                    LiteralCart.Text = "";
                }

            }
        }
    }
    //************获取产品详细资料$_products_detail******************
    protected void ProductDedailDiv(string productid)
    {
        ProWords = new ArrayList();
        ProDataWords = new ArrayList();
        string catalogid = null;
        Conn_ = new SqlConnection(Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_products where productid=@productid", Conn_);
        Lt_SqlCommand_.Parameters.AddWithValue("@productid", (object)productid ?? DBNull.Value);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        // An unknown id redirects; because Redirect ends the response, the Read below is never
        // reached for an empty result.
        if (!sql数据读取Reader_.HasRows)
        {
            sql数据读取Reader_.Close();
            Conn_.Close();
            Response.Redirect("/message.aspx?action=iderr");
        }
        if (sql数据读取Reader_.Read())
        {
            // The product's classid leads to its catalogid, whose column definitions drive the
            // loop below; ptypeid gives the display type name.
            catalogid = Conn_class.getColum_value("select catalogid from Lt_catalog_class where classid=" + sql数据读取Reader_["classid"].ToString() + "");
            ProDataType = Conn_class.getColum_value("select product_type from Lt_product_type where ptypeid=" + sql数据读取Reader_["ptypeid"].ToString() + "");
            // A second connection is needed because sql数据读取Reader_ is still open on Conn_ and
            // supplies the values for each column below.
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            // Columns come ordered by colum_state descending, then colum_order ascending, then
            // colum_isdef descending, which fixes the order of the paired lists.
            Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_catalog_colum where catalogid=" + catalogid + " order by colum_state desc,colum_order asc,colum_isdef desc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                ProWords.Add(sql数据读取Reader["colum_text"].ToString().Trim());
                  // Name and prices are captured only if the catalog lists those columns;
                  // otherwise the fields stay null.
                  if (sql数据读取Reader["colum_name"].ToString() == "product_price1")
                {
                    ProDataPrice1=sql数据读取Reader_["product_price1"].ToString();
                }
                if (sql数据读取Reader["colum_name"].ToString() == "product_price2")
                {
                    ProDataPrice2=sql数据读取Reader_["product_price2"].ToString();
                }
                if (sql数据读取Reader["colum_name"].ToString() == "product_name")
                {
                    ProductName=sql数据读取Reader_["product_name"].ToString();
                }
                // A colum_isdef of "1" means the value is a column of the same name on the product
                // row. Any other value means it is stored in Lt_productslist under productid and
                // colum_name, fetched on a fresh connection per column: a catalog with 4 such
                // columns opens 4 extra connections.
                if (sql数据读取Reader["colum_isdef"].ToString().Trim() == "1")
                {

                    ProDataWords.Add(sql数据读取Reader_[sql数据读取Reader["colum_name"].ToString().Trim()].ToString().Trim());

                }
                else
                {
                    //填充至不常用字段
                    SqlConnection Conn_cs = new SqlConnection(Conn_class.Return_Conn());
                    Conn_cs.Open();
                    SqlCommand Lt_SqlCommand_cs = new SqlCommand("select * from Lt_productslist where productid=@productid and colum_name=@colum_name", Conn_cs);
                    Lt_SqlCommand_cs.Parameters.AddWithValue("@productid", (object)productid ?? DBNull.Value);
                    Lt_SqlCommand_cs.Parameters.AddWithValue("@colum_name", sql数据读取Reader["colum_name"].ToString().Trim());
                    SqlDataReader sql数据读取Reader_cs= Lt_SqlCommand_cs.ExecuteReader();
                    if (sql数据读取Reader_cs.Read())
                    {
                        ProDataWords.Add(sql数据读取Reader_cs["colum_data"].ToString().Trim());
                    }
                    else ProDataWords.Add("");
                    sql数据读取Reader_cs.Close();
                    Lt_SqlCommand_cs.Dispose();
                    Conn_cs.Close();
                    Conn_cs = null;
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;

    }
    //************切换图片显示************
    protected string DefaultMImage(string imageArray, int width, int height, string url, string alt)
    {
        string[] Strimages;
        string StrImage;
        try
        {
            if (imageArray != "" && imageArray != null)
            {
                Strimages = imageArray.Split('|');
                if (Strimages[1] != null)
                {
                    if (url != null)
                    {
                        StrImage = "<a href=\"" + url + "\" target=\"_blank\"><img class=\"Lt_promico\" id=\"icofocus\" src=\"" + Strimages[1] + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + alt + "\" /></a>";
                    }
                    else
                    {
                        StrImage = "<img class=\"Lt_promico\" id=\"icofocus\" src=\"" + Strimages[1] + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + alt + "\" />" ;
                    }
                   
                }
                else
                {
                    StrImage = null;
                }

            }
            else
            {
                StrImage = null;
            }
        }
        catch (Exception)
        {
            StrImage = null;
        }
        return StrImage;
    }    
    //************切换图片显示************
    protected string SwithImage(string imageArray, int width, int height, string alt, string br)
    {
        string StrImage = null;
        string[] Strimages;
        try
        {
            if (imageArray != "" && imageArray != null)
            {
                Strimages = imageArray.Split('|');
                for (int i = 0; i < Strimages.Length; i = i + 2)
                {
                    if (Strimages[i] != null)
                    {
                        StrImage = StrImage + "<img onmouseover=\"changeico('" + Strimages[i + 1] + "');\" src=\"" + Strimages[i] + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + alt + "\" />" + br;
                    }
                }
            }
            else
            {
                StrImage = null;
            }
            return StrImage;
        }
        catch (Exception)
        {
            return null;
        }
    }
    //************特效文章图片***************
    protected string EfectImage(string imageArray, int width, int height, string alt, string br)
    {
        string StrImage = null;
        string[] Strimages;
        try
        {
            if (imageArray != "" && imageArray != null)
            {
                Strimages = imageArray.Split(',');
                for (int i = 0; i < Strimages.Length; i++)
                {
                    if (Strimages[i] != null)
                    {
                        if (width == 0 || height == 0)
                        {
                            StrImage = StrImage + "<img src=\"" + Strimages[i] + "\" border=\"0\" alt=\"" + alt + "\" />" + br;
                        }
                        else
                        {
                            StrImage = StrImage + "<img src=\"" + Strimages[i] + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + alt + "\" />" + br;
                        }
                    }
                }
            }
            else
            {
                StrImage = null;
            }
            return StrImage;
        }
        catch (Exception)
        {
            return null;
        }
    }
    //******************文章列表1列模板输出****************2012.8.22修改
    public string NewsList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        string SqlStr = null, sqlwhere = null, singleArticle = null, ArticleListCells = null, ArticleImg = null;
        bool exitnoclass = false;
        string[] NewsModArray;
        try
        {
            if (noclassid != "" && noclassid != null)
            {
                exitnoclass = true;
            }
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
            NewsModArray = Conn_class.getTemplate(Server.MapPath("~/template/NewsPro1Col.html"), 1);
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
            // With no rows the null cell text removes the repeated fragment from the template.
            NewsModArray[0] = NewsModArray[0].Replace(NewsModArray[1], ArticleListCells);
            return NewsModArray[0];
        }
        catch (Exception)
        {
            return "";
        }
    }
    //**********获取广告代码**********
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    //获取相关屏蔽评论2010.08.17
    protected string getComments(string productid)
    {
        try
        {
            string MainBodyStr = "", first_SplitStr = null, end_SplitStr = null, singleComments = null, InforCate;
            string ProReply = System_object.ReadFile(Server.MapPath("~/template/product_reply.html"));
            string hubapply = "<!--<1-->" + System_object.GetsubString(ProReply, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            first_SplitStr = System_object.GetPreString(ProReply, "<!--<1-->");
            end_SplitStr = System_object.GetEndString(ProReply, "<!--1>-->");
            SqlConnection cnnContent = new SqlConnection(Conn_class.Return_Conn());
            cnnContent.Open();
            SqlCommand cmdContent = new SqlCommand("select * from Lt_product_comments where productid=@productid order by id desc", cnnContent);
            cmdContent.Parameters.AddWithValue("@productid", (object)productid ?? DBNull.Value);
            SqlDataReader drContent = cmdContent.ExecuteReader();
            while (drContent.Read())
            {
                singleComments = hubapply;
                singleComments = singleComments.Replace("$_item2", HttpUtility.HtmlEncode(drContent["username"].ToString().Trim()));
                singleComments = singleComments.Replace("$_item3", HttpUtility.HtmlEncode(drContent["contact"].ToString().Trim()));
                singleComments = singleComments.Replace("$_item5", HttpUtility.HtmlEncode(drContent["comments_time"].ToString().Trim()));
                // Decoding before encoding keeps stored entities from being encoded twice: a
                // stored "&lt;b&gt;" becomes "<b>" and then "&lt;b&gt;" again, so it shows as text
                // instead of "&amp;lt;b&amp;gt;".
                singleComments = singleComments.Replace("$_item6", HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Server.HtmlDecode(drContent["comments"].ToString().Trim())));
                
            // The two label slots come from the page word list, which therefore needs at least 10
            // entries; fewer throw inside the try and make the method return null.
            singleComments = singleComments.Replace("$_item1", pageWords[8].ToString());
            singleComments = singleComments.Replace("$_item4", pageWords[9].ToString());
            MainBodyStr = MainBodyStr + singleComments + "\r";
            }
            drContent.Close();
            cmdContent.Dispose();
            cnnContent.Close();
            cnnContent = null;
            // The marker comments are stripped from the rows only, and CRLF pairs are removed; the
            // single "\r" separators added per row stay in the output.
            MainBodyStr = MainBodyStr.Replace("<!--<1-->", "");
            MainBodyStr = MainBodyStr.Replace("<!--1>-->", "");
            MainBodyStr = MainBodyStr.Replace ("\r\n","");
            InforCate = first_SplitStr + MainBodyStr + end_SplitStr;
            return InforCate;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
