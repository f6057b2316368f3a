/*
 * Shows a single content page. On first load it reads the Lt_website row for the id query value,
 * puts its name into WebTitle and its content into WebContent, and replaces the default title,
 * keyword and description slots with the row's non-blank values.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


/// <summary>
/// Page whose Conn, command and reader fields are created and closed within Page_Load.
/// </summary>
public class publish_web : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected publish_webtop Pager1;
    protected System.Web.UI.WebControls.Literal WebTitle;
    protected System.Web.UI.WebControls.Literal WebContent;
    protected System.Web.UI.WebControls.Literal WebCopyRight;
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public System.Data.SqlClient.SqlConnection Conn = null;
    public System.Data.SqlClient.SqlCommand Lt_SqlCommand = null;
    public System.Data.SqlClient.SqlDataReader sql数据读取Reader = null;
#region Generated Code

  protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
#endregion
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight(); //获取系统中的版权输出

            String classid, WebPageTitle, WebPageKeywords, WebPageDescription, WebContentstr, WebPagePicture;
            // A missing or empty id leaves both literals unset and keeps the ConnClass defaults in
            // place.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                classid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new System.Data.SqlClient.SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new System.Data.SqlClient.SqlCommand("select * from Lt_website where classid=@classid", Conn);
                // A null result from Check_Integer is sent as DBNull, so no row is found.
                Lt_SqlCommand.Parameters.AddWithValue("@classid", (object)classid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    WebTitle.Text = sql数据读取Reader["class_name"].ToString().Trim();
                    String filepath = sql数据读取Reader["file_url"].ToString().Trim();
                    //修改网页标题、网页关键词、网页描述
                    WebPageTitle = sql数据读取Reader["page_title"].ToString().Trim();
                    // page_title goes to slot 0, and the keywords and description go to slots 3
                    // and 4, each only when that column is non-blank.
                    if (WebPageTitle != "")
                    {
                        WebPageKeyWords[0] = WebPageTitle;
                    }
                    WebPageKeywords = sql数据读取Reader["page_keywords"].ToString().Trim();
                    if (WebPageKeywords != "")
                    {
                        WebPageKeyWords[3] = WebPageKeywords;
                    }
                    WebPageDescription = sql数据读取Reader["page_description"].ToString().Trim();
                    if (WebPageDescription != "")
                    {
                        WebPageKeyWords[4] = WebPageDescription;
                    }

                    //显示网页内容、封面图片
                    WebContentstr = sql数据读取Reader["class_content"].ToString().Trim();
                    WebPagePicture = sql数据读取Reader["class_image1"].ToString().Trim();
                    // A cover image name becomes a /public/upload/ path inside a left-aligned
                    // paragraph placed before the content, so "a.jpg" gives src
                    // /public/upload/a.jpg.
                    if (WebPagePicture != "" && WebPagePicture != null)
                    {
                        WebContentstr = "<p align=\"left\"><img src=\"/public/upload/" + WebPagePicture + "\" alt=\"\" border=\"0\" /></p>" + WebContentstr;
                    }
                    WebContent.Text = WebContentstr;
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;
            }
        }
    }
    /// <summary>
    /// Passes the page name to ConnClass.getPageAdv and returns its result unchanged.
    /// </summary>
    public string getPageAdv(string pageName)
    {   //获取页面广告图片
        return Conn_class.getPageAdv(pageName);
    }
}
