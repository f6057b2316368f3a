/*
 * Builds the HTML for an article listing page. It queries the article and article-category tables
 * and pastes each row into blocks cut from HTML template files. Page_Load fills the keyword array
 * and footer text only on the first request. ArticleList1Col repeats one template block per
 * article, newest first. ArticleClass walks the top-level categories down to their child
 * categories and calls getClassidData for each child's latest titles. The methods share the
 * page-level Conn, Lt_SqlCommand and sql数据读取Reader fields, so every call reassigns them, and none
 * of the methods relies on what an earlier call left there.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class articles : System.Web.UI.Page
{
    /// <summary>
    /// Conn_class supplies the connection string, templates, keywords, footer text and advert
    /// markup used below; System_object supplies file reading and the marker-based string slicing.
    /// </summary>
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;

    /// <summary>
    /// These fields are reassigned by every method that queries; after each use the connection is
    /// closed and the field set back to null.
    /// </summary>
    public SqlConnection Conn, Conn_;
    public SqlCommand Lt_SqlCommand, Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader, sql数据读取Reader_;

    protected publish_webtop Pager1;
    protected Literal WebCopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {

        // Keywords and footer are set only on the first request; the list methods below have no
        // such check.
        if (!IsPostBack)
        {
            //取页面KEYWORD====
            WebPageKeyWords = Conn_class.WebPageWords("articles.aspx");
            //底部版权设置
            WebCopyRight.Text = Conn_class.getWebCopyRight();

         }//!isPostback
    }//page_load
    
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }


    //####################文章频道代码目录#######################
    public string ArticleList1Col(string classid, string noclassid, int showItem, int Pic_width)
    {
        // The articles come back ordered by articleid, highest first. noclassid is pasted into a
        // NOT IN list, so it may hold several comma-separated ids. For example, classid "" with
        // noclassid "3,4" and showItem 5 gives: select top 5 * from Lt_article_data where classid
        // not in(3,4) order by articleid desc.
        string temptable = null;
        string temptable1 = null;
        string temptable11 = null;

        string tablelist = null;

        bool Is_noclassid = false;

        // showItem_str stays null when showItem is zero or negative, and concatenating null adds
        // nothing, so then every matching row is returned.
        string showItem_str = null;
        try
        {
            // An empty and a null noclassid both mean that no category is excluded.
            if (noclassid != "" && noclassid != null)
            {
                Is_noclassid = true;
            }
            if (showItem  > 0)
            {
                showItem_str = " top " + showItem + " ";
            }
            //===============================================
            if (classid == "" || classid == null)
            {
                if (Is_noclassid == true)
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data where classid not in("+noclassid+") order by articleid desc";
                }
                else
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data order by articleid desc";
                }
            }
            else
            {
                if (Is_noclassid == true)
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data where classid=" + classid + " and classid not in(" + noclassid + ") order by articleid desc";
                }
                else
                {
                    temptable = "select " + showItem_str + "* from Lt_article_data where classid=" + classid + " order by articleid desc";
                }
            }
            //=============================替换模版=========================
            string[] templates1 = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"),1);
            //==================================================================
            Conn = new SqlConnection(Conn_class.Return_Conn());
            // getTemplate's result is used as a pair: index 1 is the repeating row block and index
            // 0 is the whole template that contains it.
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(temptable,Conn); 
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                // Each row starts from a fresh copy of the row block, so placeholders filled for
                // one article never carry into the next.
                temptable1 = templates1[1];
                temptable1 = temptable1.Replace("$_item2", sql数据读取Reader["article_time"].ToString());
//================================================================
                if (sql数据读取Reader["image_title"].ToString().Trim() != "0" && sql数据读取Reader["article_image1"].ToString().Trim() != null && sql数据读取Reader["article_image1"].ToString().Trim() !="")
                {
                    // The image branch is taken only when image_title is not "0" and
                    // article_image1 has text. Width comes from Pic_width, and no height is set.
                    temptable11 = "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\"><img src=\""+sql数据读取Reader["article_image1"]+"\" width=\""+Pic_width+"\" border=\"0\" alt=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\" /></a>";
                    temptable1 = temptable1.Replace("$_item1", temptable11);
                }else{
                    // Text fallback: the trimmed title serves both as tooltip and as link text.
                    temptable1 = temptable1.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader["articleid"].ToString() + "\" title=\"" + sql数据读取Reader["article_title"].ToString().Trim() + "\">" + sql数据读取Reader["article_title"].ToString().Trim() + "</a>");
                }
                //================================================================
                tablelist += temptable1+"\r";
            }//while
            // The reader is closed before its connection, and Conn is nulled so the shared field
            // never points at a closed connection.
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose(); 
            Conn.Close();
            Conn = null;
            //中间数据链表
           templates1[0] = templates1[0].Replace(templates1[1], tablelist);
           // The row block inside the full template has just been swapped for the concatenated
           // rows, so the result keeps the template's surrounding markup. With zero rows,
           // tablelist is null, and String.Replace with a null replacement removes the block.
           tablelist = templates1[0];
        }
        catch (Exception)
        {
            // Any exception, such as a missing template file, bad id text or a query error, turns
            // into an empty string, so that part of the page renders nothing.
            tablelist = ""; 
        }
        
        return tablelist;
    }

    /// <summary>
    /// For every top-level category (parentid=0), reads its child categories, skipping those in
    /// noclassid. Each child produces a heading, up to showItem article links from getClassidData,
    /// and the template tail. A top-level category with no children adds nothing.
    /// </summary>
    public string ArticleClass(string noclassid, int showItem, int itemsBr, string StrBr)
    {
        
          string temptable = null;
          string temptable3 = null;
          string temptable2 = null;
          string tablelist = null;
          string templatePre, templateEnd;

          string noclassid_str = null;
          if (noclassid != "" && noclassid != null)
          {
              // The leading "and" lets this snippet follow the parentid condition directly; it
              // stays null when nothing is excluded.
              noclassid_str = "and classid not in(" + noclassid + ") ";
          }

          try
          {
              //读取模版
              string templates = System_object.ReadFile(Server.MapPath("~/template/articles.html"));
              // The text before <!--<2--> becomes the per-child heading, with $_item0 filled
              // below, and the text after <!--2>--> becomes the tail.
              templatePre = System_object.GetPreString(templates, "<!--<2-->");
              templateEnd = System_object.GetEndString(templates, "<!--2>-->");
              //新闻列表
              temptable = System_object.GetsubString(templates, "<!--<2-->", "<!--2>-->");
              // The markers are put back around the row block so that every rendered copy carries
              // them; they are stripped again at the end.
              temptable = "<!--<2-->" + temptable + "<!--2>-->";

              // A separate connection is opened for the inner query on each outer row, because the
              // outer reader keeps Conn1 busy until it is closed.
              SqlConnection Conn1 = new SqlConnection(Conn_class.Return_Conn());
              Conn1.Open();
              SqlCommand myCommand1 = new SqlCommand("select * from Lt_article_class where parentid=0 order by class_order ASC",Conn1); 
              SqlDataReader Thesqldr1 = myCommand1.ExecuteReader();
              while (Thesqldr1.Read())
              {
                  Conn = new SqlConnection(Conn_class.Return_Conn());
                  Conn.Open();
                  Lt_SqlCommand = new SqlCommand("select * from Lt_article_class where parentid=" + Thesqldr1["classid"].ToString().Trim() + " " + noclassid_str + " order by class_order ASC",Conn); 
                  sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                  while (sql数据读取Reader.Read())
                  {
                      temptable2 = null;
                      //大类标题
                      temptable3 = templatePre.Replace("$_item0", "<a href=\"article_class.aspx?id="+sql数据读取Reader["classid"].ToString().Trim()+"\" title=\"" + sql数据读取Reader["class_name"].ToString().Trim() + "\">" + sql数据读取Reader["class_name"].ToString().Trim() + "</a>");
                      //小类循环
                      temptable2 = getClassidData(showItem,sql数据读取Reader["classid"].ToString().Trim(), itemsBr, temptable, StrBr);
                      // Output is appended per child category, in class_order within each parent.
                      tablelist += temptable3 + temptable2 + templateEnd;
                  }//while
                  sql数据读取Reader.Close();
                  Lt_SqlCommand.Dispose(); 
                  Conn.Close();
                  Conn = null;
                  //==========================
              }//while
              Thesqldr1.Close();
              myCommand1.Dispose(); 
              Conn1.Close();
              Conn1 = null;
              // The ?? guards the case where no child produced output; otherwise Replace on a null
              // string would throw. Only "\r\n" pairs are removed, so the lone "\r" that
              // getClassidData adds after StrBr stays.
              tablelist = (tablelist ?? "").Replace("<!--<1-->", "");
              tablelist = tablelist.Replace("<!--1>-->", "");
              tablelist = tablelist.Replace("\r\n", "");

              tablelist = tablelist.Replace("<!--<2-->", "");
              tablelist = tablelist.Replace("<!--2>-->", "");
              tablelist = tablelist.Replace("\r\n", "");
          }
          catch (Exception)
          {
              tablelist = ""; 
          }

        return tablelist;
    }//ArticleClass

        /// <summary>
        /// Returns the showItem newest articles of one category, each made by replacing $_item1 in
        /// Replacestr with a title link. Returns null when there are no rows. There is no try/catch
        /// here, so errors reach ArticleClass, whose catch blanks its whole output.
        /// </summary>
        public string getClassidData(int showItem, string classid, int itemsBr, string Replacestr, string StrBr)
    {
          //=======================================
              int count = 0;
              string tablelist = null;
              //--------------------------------
              SqlConnection Conn1 = new SqlConnection(Conn_class.Return_Conn());
              Conn1.Open();
              SqlCommand Lt_SqlCommand1 = new SqlCommand("select top " + showItem + " * from Lt_article_data where classid=" + classid + " order by articleid desc",Conn1);
              SqlDataReader sql数据读取Reader1 = Lt_SqlCommand1.ExecuteReader();
              while (sql数据读取Reader1.Read())
              {
                  // StrBr plus "\r" follows every itemsBr-th link; with itemsBr 3 and 7 rows,
                  // breaks come after links 3 and 6. itemsBr must be positive: with 0, the modulo
                  // throws DivideByZeroException, which ArticleClass turns into an empty string.
                  count = count + 1;
                  tablelist = tablelist + Replacestr.Replace("$_item1", "<a href=\"article.aspx?id=" + sql数据读取Reader1["articleid"].ToString().Trim() + "\" title=\"" + sql数据读取Reader1["article_title"].ToString().Trim() + "\">" + sql数据读取Reader1["article_title"].ToString().Trim() + "</a>");
                  //换行处理
                  if (count >= itemsBr && count % itemsBr == 0 && StrBr != "")
                  {
                      tablelist = tablelist + StrBr + "\r";
                  }
              }//while
              sql数据读取Reader1.Close();
              Lt_SqlCommand1.Dispose(); 
              Conn1.Close();
              Conn1 = null;
        return tablelist;
    }

}//CLASS
