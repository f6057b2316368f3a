/*
 * Handles visitor comments posted from product, article, video, photo, source and forum pages,
 * choosing the target from the "action" query-string value. On the first GET it reads the
 * Lt_sys_config row, and only when user_say is "0" does it dispatch; otherwise it redirects to
 * message.aspx?action=cannot. Each branch checks the posted confirm_data against the session value
 * through checkSerial, which consumes the value on a match. It then cleans the form fields, stores
 * a row through ExecuteInsert with numbered parameters, and, when the html setting is "0", asks
 * System_object.MakeHtmlFile to rebuild that item's static page before redirecting back. A failed
 * check always ends at message.aspx?action=non.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class getinfo : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    /// <summary>
    /// Filled on first load from Conn_class.WebPageKeyWords; this page's own code does not read it
    /// afterwards.
    /// </summary>
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    /// <summary>
    /// Used only for the single config read in Page_Load and closed straight after.
    /// </summary>
    public SqlDataReader sql数据读取Reader;
    /// <summary>
    /// user_say and thecart come from the first Lt_sys_config row; user_say gates every comment
    /// action, and it stays null when the table has no rows.
    /// </summary>
    public string errMsg, action, user_say, thecart;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Declared outside the switch so every branch can assign them; each branch sets its own
        // values before using them.
        string username = null;
        string comments_time = null;
        // Postbacks do nothing; all work happens on the initial request, which is normally the
        // form POST from an item page.
        if (!IsPostBack)
        {
            // Read before the action check; each branch compares it with "0" to decide whether to
            // rebuild a static HTML copy after inserting.
            string HTML_index = Conn_class.getColum_value("select html from Lt_sys_config");
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            // A missing or empty action skips everything, so the page renders without writing
            // anything.
            if (Request.QueryString["action"] != "" && Request.QueryString["action"] != null)
            {
                action = Request.QueryString["action"].ToString();
                // A separate connection is opened only to read the config flags and is closed
                // before any branch runs.
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_sys_config", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    user_say = sql数据读取Reader["user_say"].ToString().Trim();
                    thecart = sql数据读取Reader["thecart"].ToString().Trim();
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
                // Any other value, including null when the config table is empty, leads to the
                // "cannot" message page.
                if (user_say == "0")
                {
                    switch (action)
                    {
                        ///----------------------products
                        case "prorply":
                            string productid;
                            // The posted code goes through the same 我要替换字符串内容 call as the other
                            // fields before comparison, so the session value must equal the
                            // processed string.
                            if (checkSerial(System_object.我要替换字符串内容(Request.Form["confirm_data"])))
                            {
                                // The id is only trimmed, not processed, and is used as given in
                                // the insert, the static file name and the redirect URL; if the
                                // field is absent, Trim on null throws NullReferenceException.
                                productid = Request.Form["productid"].Trim();
                                username = System_object.我要替换字符串内容(Request.Form["username"]);
                                string contact = System_object.我要替换字符串内容(Request.Form["contact"]);
                                // Processed first, then HTML-encoded, so the stored comment holds
                                // encoded markup; Trim before processing throws if the field is
                                // missing.
                                string html_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["html_content"].Trim()));
                                DateTime in_time = DateTime.Now;
                                // Stored as text in the server's current culture format, not as a
                                // typed date value.
                                comments_time = in_time.ToString();
                                // Whitespace-only input trims to "", so nothing is inserted and
                                // the visitor is sent straight back to the item.
                                if (html_content.Trim() != "")
                                {
                                    // Values bind to @p0..@p4 in the order listed, so the column
                                    // order in the SQL must match the argument order.
                                    ExecuteInsert("insert into Lt_product_comments(productid,username,contact,comments,comments_time) values(@p0,@p1,@p2,@p3,@p4)",
                                        productid, username, contact, html_content, comments_time);
                                    if (HTML_index == "0")
                                    {
                                        // The request thread pauses 200 ms before and after the
                                        // rebuild, adding about 400 ms to every comment when
                                        // static pages are enabled.
                                        System.Threading.Thread.Sleep(200);
                                        // The rebuild fetches the live publish page over plain
                                        // http at the current SERVER_NAME and writes the result to
                                        // the file.
                                        string webpath = "http://" + Request.ServerVariables["SERVER_NAME"];
                                        string newspage = "/publish/product.aspx?id=" + productid + "";
                                        // Path.GetFileName keeps only the last path segment of the
                                        // id, so a value such as "a/12" yields
                                        // html/product_12.html and the file stays inside ~/html/.
                                        string htmlfile = Server.MapPath("~/html/") + "product_" + System.IO.Path.GetFileName(productid) + ".html";
                                        System_object.MakeHtmlFile(webpath + newspage, htmlfile);
                                        System.Threading.Thread.Sleep(200);
                                    }
                                    // Response.Redirect(url) ends the response, so the break after
                                    // this branch is only reached if a redirect returns.
                                    Response.Redirect("product.aspx?id=" + productid + "");
                                }
                                else
                                {
                                    Response.Redirect("product.aspx?id=" + productid + "");
                                }
                            }
                            else
                            {
                                // A wrong, reused or missing code leaves no row behind.
                                Response.Redirect("message.aspx?action=non");
                            }
                            break;

                        // Same flow as "prorply", but for articles: reads articleid, writes
                        // Lt_article_comments and rebuilds article_<id>.html.
                        case "artrply":
                            string articleid;
                            if (checkSerial(System_object.我要替换字符串内容(Request.Form["confirm_data"])))
                            {
                                articleid = Request.Form["articleid"].Trim();
                                username = System_object.我要替换字符串内容(Request.Form["username"]);
                                string contact = System_object.我要替换字符串内容(Request.Form["contact"]);
                                string html_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["html_content"].Trim()));
                                DateTime in_time = DateTime.Now;
                                comments_time = in_time.ToString();
                                if (html_content.Trim() != "")
                                {
                                    ExecuteInsert("insert into Lt_article_comments(articleid,username,contact,comments,comments_time) values(@p0,@p1,@p2,@p3,@p4)",
                                        articleid, username, contact, html_content, comments_time);
                                    if (HTML_index == "0")
                                    {
                                        System.Threading.Thread.Sleep(200);
                                        string webpath = "http://" + Request.ServerVariables["SERVER_NAME"];
                                        string newspage = "/publish/article.aspx?id=" + articleid + "";
                                        string htmlfile = Server.MapPath("~/html/") + "article_" + System.IO.Path.GetFileName(articleid) + ".html";
                                        System_object.MakeHtmlFile(webpath + newspage, htmlfile);
                                        System.Threading.Thread.Sleep(200);
                                    }
                                    Response.Redirect("article.aspx?id=" + articleid + "");
                                }
                                else
                                {
                                    Response.Redirect("article.aspx?id=" + articleid + "");
                                }
                            }
                            else
                            {
                                Response.Redirect("message.aspx?action=non");
                            }
                            break;

                        // Same flow for videos, keyed by the "sourceid" form field and writing
                        // Lt_video_comments.
                        case "videorply":
                            string sourceid;
                            if (checkSerial(System_object.我要替换字符串内容(Request.Form["confirm_data"])))
                            {
                                sourceid = Request.Form["sourceid"].Trim();
                                username = System_object.我要替换字符串内容(Request.Form["username"]);
                                string contact = System_object.我要替换字符串内容(Request.Form["contact"]);
                                string html_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["html_content"].Trim()));
                                DateTime in_time = DateTime.Now;
                                comments_time = in_time.ToString();
                                if (html_content.Trim() != "")
                                {
                                    ExecuteInsert("insert into Lt_video_comments(sourceid,username,contact,comments,comments_time) values(@p0,@p1,@p2,@p3,@p4)",
                                        sourceid, username, contact, html_content, comments_time);
                                    if (HTML_index == "0")
                                    {
                                        System.Threading.Thread.Sleep(200);
                                        string webpath = "http://" + Request.ServerVariables["SERVER_NAME"];
                                        string newspage = "/publish/video.aspx?id=" + sourceid + "";
                                        string htmlfile = Server.MapPath("~/html/") + "video_" + System.IO.Path.GetFileName(sourceid) + ".html";
                                        System_object.MakeHtmlFile(webpath + newspage, htmlfile);
                                        System.Threading.Thread.Sleep(200);
                                    }
                                    Response.Redirect("video.aspx?id=" + sourceid + "");
                                }
                                else
                                {
                                    Response.Redirect("video.aspx?id=" + sourceid + "");
                                }
                            }
                            else
                            {
                                Response.Redirect("message.aspx?action=non");
                            }
                            break;

                        // Same flow for photos, keyed by "photoid" and writing Lt_photo_comments.
                        case "phorply":
                            string photoid;
                            if (checkSerial(System_object.我要替换字符串内容(Request.Form["confirm_data"])))
                            {
                                photoid = Request.Form["photoid"].Trim();
                                username = System_object.我要替换字符串内容(Request.Form["username"]);
                                string contact = System_object.我要替换字符串内容(Request.Form["contact"]);
                                string html_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["html_content"].Trim()));
                                DateTime in_time = DateTime.Now;
                                comments_time = in_time.ToString();
                                if (html_content.Trim() != "")
                                {
                                    ExecuteInsert("insert into Lt_photo_comments(photoid,username,contact,comments,comments_time) values(@p0,@p1,@p2,@p3,@p4)",
                                        photoid, username, contact, html_content, comments_time);
                                    if (HTML_index == "0")
                                    {
                                        System.Threading.Thread.Sleep(200);
                                        string webpath = "http://" + Request.ServerVariables["SERVER_NAME"];
                                        string newspage = "/publish/photo.aspx?id=" + photoid + "";
                                        string htmlfile = Server.MapPath("~/html/") + "photo_" + System.IO.Path.GetFileName(photoid) + ".html";
                                        System_object.MakeHtmlFile(webpath + newspage, htmlfile);
                                        System.Threading.Thread.Sleep(200);
                                    }
                                    Response.Redirect("photo.aspx?id=" + photoid + "");
                                }
                                else
                                {
                                    Response.Redirect("photo.aspx?id=" + photoid + "");
                                }
                            }
                            else
                            {
                                Response.Redirect("message.aspx?action=non");
                            }
                            break;

                        // Reads the same "sourceid" form field as "videorply", but writes
                        // Lt_source_comments and rebuilds source_<id>.html.
                        case "sourcerply":
                            string tsourceid;
                            if (checkSerial(System_object.我要替换字符串内容(Request.Form["confirm_data"])))
                            {
                                tsourceid = Request.Form["sourceid"].Trim();
                                username = System_object.我要替换字符串内容(Request.Form["username"]);
                                string contact = System_object.我要替换字符串内容(Request.Form["contact"]);
                                string html_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["html_content"].Trim()));
                                DateTime in_time = DateTime.Now;
                                comments_time = in_time.ToString();
                                if (html_content.Trim() != "")
                                {
                                    ExecuteInsert("insert into Lt_source_comments(sourceid,username,contact,comments,comments_time) values(@p0,@p1,@p2,@p3,@p4)",
                                        tsourceid, username, contact, html_content, comments_time);
                                    if (HTML_index == "0")
                                    {
                                        System.Threading.Thread.Sleep(200);
                                        string webpath = "http://" + Request.ServerVariables["SERVER_NAME"];
                                        string newspage = "/publish/source.aspx?id=" + tsourceid + "";
                                        string htmlfile = Server.MapPath("~/html/") + "source_" + System.IO.Path.GetFileName(tsourceid) + ".html";
                                        System_object.MakeHtmlFile(webpath + newspage, htmlfile);
                                        System.Threading.Thread.Sleep(200);
                                    }
                                    Response.Redirect("source.aspx?id=" + tsourceid + "");
                                }
                                else
                                {
                                    Response.Redirect("source.aspx?id=" + tsourceid + "");
                                }
                            }
                            else
                            {
                                Response.Redirect("message.aspx?action=non");
                            }
                            break;
                        // Forum reply: stores contact details and the poster's session id, uses a
                        // different content field, and rebuilds no static page.
                        case "tilerply":
                            if (checkSerial(System_object.我要替换字符串内容(Request.Form["confirm_data"])))
                            {
                                // Stays "0" for anonymous posters, because Convert.ToString on a
                                // missing session entry yields "" and the check fails.
                                string VMlogged = "0";
                                if (Convert.ToString(Session["VUserLoginID"]) != "")
                                {
                                    VMlogged = Convert.ToString(Session["VUserLoginID"]);
                                }
                                string bbsid = Request.Form["bbsid"].Trim();
                                string name = System_object.我要替换字符串内容(Request.Form["username"]);
                                string telephone = System_object.我要替换字符串内容(Request.Form["user_telephone"]);
                                string qq = System_object.我要替换字符串内容(Request.Form["user_qq"]);
                                string email = System_object.我要替换字符串内容(Request.Form["user_email"]);
                                // Takes its text from the Lt_content field rather than
                                // html_content.
                                string html_content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Request.Form["Lt_content"].Trim()));
                                comments_time = System.DateTime.Now.ToString();
                                if (html_content.Trim() != "")
                                {
                                    // Eight values bind to @p0..@p7 in argument order.
                                    ExecuteInsert("insert into Lt_bbs_comments(bbsid,userid,user_name,user_telephone,user_qq,user_email,comments,comments_time) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                                        bbsid, VMlogged, name, telephone, qq, email, html_content, comments_time);
                                    // Waits 500 ms before redirecting back to the thread page.
                                    System.Threading.Thread.Sleep(500);
                                    Response.Redirect("title.aspx?id=" + bbsid + "");
                                }
                                else
                                {
                                    Response.Redirect("title.aspx?id=" + bbsid + "");
                                }
                            }
                            else
                            {
                                Response.Redirect("message.aspx?action=non");
                            }
                            break;
                        // Unknown actions write nothing, and the page renders normally.
                        default:
                            errMsg = null;
                            break;
                    }
                }
                else
                {
                    Response.Redirect("message.aspx?action=cannot");
                }
            }
        }
    }

    private void ExecuteInsert(string sql, params string[] values)
    {
        using (SqlConnection insertConn = new SqlConnection(Conn_class.Return_Conn()))
        using (SqlCommand insertCommand = new SqlCommand(sql, insertConn))
        {
            for (int n = 0; n < values.Length; n++)
            {
                // Null strings are sent as DBNull.Value, so an absent optional field is stored as
                // NULL instead of failing the bind.
                insertCommand.Parameters.AddWithValue("@p" + n, (object)values[n] ?? DBNull.Value);
            }
            insertConn.Open();
            insertCommand.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Single-use code check: it succeeds only when the session holds a non-empty
    /// ConfirmImageNumber equal to checkData. A missing session value always fails, even for an
    /// empty input. A match removes the value, so replaying the same form fails, while a mismatch
    /// keeps it for another try.
    /// </summary>
    protected bool checkSerial(string checkData)
    {
        if (Convert.ToString(Session["ConfirmImageNumber"]) != "" && Convert.ToString(Session["ConfirmImageNumber"]) == checkData)
        {
            Session.Remove("ConfirmImageNumber");
            return true;
        }
        return false;
    }
}
