/*
 * Shows one article chosen by the id query value. On first load it reads the article row,
 * overrides the page keywords with the article's own fields and builds HTML for its approved
 * sample images, leaving the decoded body in articleContent. A missing or empty id redirects to an
 * error page. A valid id with no matching row keeps the site-default keywords and leaves
 * articleContent null. The image helpers and getPageAdv only forward to SysClass and ConnClass.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class helpinfo : System.Web.UI.Page
{

    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();
    public string[] WebPageKeyWords;
    public string[] pageWords;
    public string[] PageDatas;
    public string articleid;
    public string articleContent;
    protected publish_webtop Pager1;
    protected System.Web.UI.WebControls.Literal EfectImagesData;
    protected System.Web.UI.WebControls.Literal WebCopyRight;

    protected void Page_Load(object sender, EventArgs e)
    {
    
        if (!IsPostBack)
        {
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();

            

            if(Request.QueryString["id"]!=null && Request.QueryString["id"]!="")//判断是否正确的文章ID
            {
                // Check_Integer cleans the id before it is placed in the query text, and
                // Return_Array is asked for 15 columns of the single row.
                articleid = System_object.Check_Integer(Request.QueryString["id"].ToString());//取合法的文章ID
                PageDatas = Conn_class.Return_Array("select * from Lt_article_data_view where articleid=" + articleid + "", 15);
                if (PageDatas != null)
                {
                    // Each keyword slot falls back to column 2 when the article's own column is
                    // blank: column 4 feeds slot 0, column 5 slot 4 and column 6 slot 3. An
                    // article with only column 2 filled uses it for all three slots.
                    if (PageDatas[4].Trim() != "")
                    {
                        WebPageKeyWords[0] = PageDatas[4].Trim();
                    }
                    else
                    {
                        WebPageKeyWords[0] = PageDatas[2].Trim();
                    }

                    if (PageDatas[5].Trim() != "")
                    {
                        WebPageKeyWords[4] = PageDatas[5].Trim();
                    }
                    else
                    {
                        WebPageKeyWords[4] = PageDatas[2].Trim();
                    }

                    if (PageDatas[6].Trim() != "")
                    {
                        WebPageKeyWords[3] = PageDatas[6].Trim();
                    }
                    else
                    {
                        WebPageKeyWords[3] = PageDatas[2].Trim();
                    }                   
                    
                    // Column 12 is the image set id passed to EfectImages, and column 9 is the
                    // body, stored HTML-encoded and decoded here once for output.
                    EfectImagesData.Text = EfectImages(PageDatas[12].ToString());
                    articleContent = HttpContext.Current.Server.HtmlDecode(PageDatas[9].ToString());
                }

            }
            else
            {
                // Only a missing or empty id redirects; an id matching no row still renders the
                // page.
                Response.Redirect("message.aspx?err=iderr");//重定向不是正规的ID号
            }
            
        }
    }


    /// <summary>
    /// 显示图片样板集
    /// </summary>
    /// <param name="imageid">样板图片ID</param>
    /// <returns></returns>
    protected string EfectImages(string imageid)
    {
        string EfectImagesData = null;
        SqlConnection ConnImages = new SqlConnection(Conn_class.Return_Conn());
        ConnImages.Open();
        // Only images with confirmid=1 are shown. With none, no paragraph is emitted and the
        // method returns null.
        SqlCommand Lt_SqlCommand_images = new SqlCommand("select * from Lt_images_list where imageid=" + imageid + " and confirmid=1", ConnImages);
        SqlDataReader sql数据读取Reader_images = Lt_SqlCommand_images.ExecuteReader();
        if (sql数据读取Reader_images.HasRows)
        {
            EfectImagesData += "<p align=\"center\">";
            while (sql数据读取Reader_images.Read())
            {
                // Every image gets an empty alt text and sits in one centred paragraph, in reader
                // order.
                EfectImagesData += "<img src=\"" + sql数据读取Reader_images["image_path"].ToString().Trim() + "\" border=\"0\" alt=\"\" />";
            }
            EfectImagesData += "</p>";
        }
        sql数据读取Reader_images.Close();
        Lt_SqlCommand_images.Dispose();
        ConnImages.Close();
        ConnImages = null;
        return EfectImagesData;
    }


    /// <summary>
    /// 取单个有设置参照的图片数据字段
    /// </summary>
    /// <param name="imageUrl">有设置前的图片网址</param>
    /// <param name="width">参考图片宽度</param>
    /// <param name="height">参考图片高度</param>
    /// <param name="Url">链接网址</param>
    /// <param name="Alt">替换文字</param>
    /// <returns>输出设置参照后的图片字段</returns>
    protected string showImage(string imageUrl, int width, int height, string Url, string Alt)
    {
        string imageData = System_object.showImage(imageUrl, width, height, Url, Alt);
        return imageData;
    }
    /// <summary>
    /// 取多个有设置参照的图片数据字段
    /// </summary>
    /// <param name="imageUrl">'用分号(;)隔开的有设置前的图片网址</param>
    /// <param name="width">参考图片宽度</param>
    /// <param name="height">参考图片高度</param>
    /// <param name="Url">链接网址</param>
    /// <param name="Alt">替换文字</param>
    /// <returns>输出设置参照后的图片字段</returns>
    protected string showImages(string imageUrl, int width, int height, string Url, string Alt, string br)
    {
        string imagesData = null;
        // Blank input skips SysClass and returns null, so callers get null rather than an empty
        // string.
        if (imageUrl.Trim() != null && imageUrl.Trim() != "")//有图片的情况下
        {
            imagesData = System_object.showImagesArray(imageUrl, width, height, Url, Alt, br);
        }
        return imagesData;
    }


    /// <summary>
    /// 获取不同页面的广告数组输出
    /// </summary>
    /// <param name="pageName">页面名称(不带扩展名)</param>
    /// <returns></returns>
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }



    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
}
