using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Data.SqlClient;

public partial class publish_video : System.Web.UI.Page
{
    /// <summary>
    /// Site-wide keyword array from Conn_class.WebPageKeyWords(); showsourceData replaces slots 0,
    /// 3 and 4 with values for the current video.
    /// </summary>
    public string[] WebPageKeyWords;
    /// <summary>
    /// Page word list loaded for video.aspx; getComments reads indexes 8 and 9 from it, so it must
    /// be non-null before comments are built.
    /// </summary>
    public string[] pageWords;
    /// <summary>
    /// One row of Lt_video_data_view as strings: index 3 is shown as WebTitle and serves as the
    /// keyword fallback, 9 is the body, 11 the media path and 12 the image id passed to
    /// EfectImages.
    /// </summary>
    public string[] PageDatas;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    /// <summary>
    /// Shared connection, command and reader used by VideoPicText across its two queries; the
    /// connection is set back to null once closed.
    /// </summary>
    public SqlConnection Conn;
    public SqlCommand Lt_SqlCommand;
    public SqlDataReader sql数据读取Reader;
    /// <summary>
    /// Set only when the query string carries an id; otherwise it stays null.
    /// </summary>
    public string sourceid;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before the IsPostBack check, so postbacks also need a valid page-word
        // configuration. Response.Redirect ends the request, so nothing below runs when the result
        // is null.
        pageWords = System_object.PageWords(10, "video.aspx", Server.MapPath("~/xml/video.xml"));
        if(pageWords==null){ Response.Redirect("message.aspx?err=pagecfg"); }
        if (!IsPostBack)
        {            		
            WebPageKeyWords = Conn_class.WebPageKeyWords();						
            WebCopyRight.Text = Conn_class.getWebCopyRight();			
            // A missing id and an empty id are both skipped, so the page renders with site
            // defaults and no video or comments.
            if (Request.QueryString["id"] != "" && Request.QueryString["id"] != null)
            {
                // The string returned by Check_Integer is what both the data query and the
                // comments query receive.
                sourceid = (System_object.Check_Integer(Request.QueryString["id"].ToString()));					                
                // Must run before getComments: on an unknown id it redirects, which ends the
                // request before comments are read.
                showsourceData(sourceid);				                				
                LiteralComments.Text = getComments(sourceid);
            }
        }
    }
    protected void showsourceData(string id)
    {
        // A null result means no row matched; the else branch handles that case.
        PageDatas = Conn_class.Return_Array("select * from Lt_video_data_view where sourceid=" + id + "",15);
        if (PageDatas != null )
        {

            // Each keyword slot takes its own column when that column is non-blank after trimming,
            // and otherwise falls back to PageDatas[3]. For example, if column 5 holds "   ", slot
            // 4 gets the title.
            if (PageDatas[4].Trim() != "")
            {
                WebPageKeyWords[0] = PageDatas[4].Trim();
            }
            else
            {
                WebPageKeyWords[0] = PageDatas[3].Trim();
            }
            if (PageDatas[5].Trim() != "")
            {
                WebPageKeyWords[4] = PageDatas[5].Trim();
            }
            else
            {
                WebPageKeyWords[4] = PageDatas[3].Trim();
            }

            if (PageDatas[6].Trim() != "")
            {
                WebPageKeyWords[3] = PageDatas[6].Trim();
            }
            else
            {
                WebPageKeyWords[3] = PageDatas[3].Trim();
            }


            // A blank media path leaves WebPlayer untouched. A path containing ".swf", such as
            // "/v/a.swf", gets a 440x350 Flash embed. Any other path, such as "/v/a.mp4", is put
            // into video_player.html in place of $_item1.
            if (PageDatas[11].ToString().Trim() != "")
            {
                if (System_object.StrIndexOf(PageDatas[11].ToString().Trim(), ".swf"))
                {
                    WebPlayer.Text = System_object.ShowFlash(PageDatas[11].ToString().Trim(), 440, 350);
                }
                else
                {
                    string playerTemplate = System_object.ReadFile(Server.MapPath("~/template/video_player.html"));
                    playerTemplate = playerTemplate.Replace("$_item1", PageDatas[11].ToString().Trim());
                    WebPlayer.Text = playerTemplate;           
                }
            }

            WebTitle.Text = PageDatas[3].ToString();
            WebContent.Text = PageDatas[9].ToString();				
            EfectImagesData.Text = EfectImages(PageDatas[12].ToString());	
        }
        else
        {
            // No row for the id sends the visitor to the message page with action=iderr.
            Response.Redirect("/message.aspx?action=iderr");					
        }
    }

    /// <summary>
    /// Opens its own connection and reads the Lt_images_list rows with the given imageid and
    /// confirmid=1. It wraps every image_path in an img tag inside one centered paragraph. With two
    /// rows it returns one &lt;p&gt; holding two &lt;img&gt; tags. With no rows it returns null,
    /// since myreturn only grows inside the HasRows branch.
    /// </summary>
    protected string EfectImages(string imageid)
    {
        string myreturn = null;

        SqlConnection Expand_Conn = new SqlConnection(Conn_class.Return_Conn());
        Expand_Conn.Open();
        SqlCommand Expand_SqlCommand = new SqlCommand("select * from Lt_images_list where imageid=@imageid and confirmid=1", Expand_Conn);
        Expand_SqlCommand.Parameters.AddWithValue("@imageid", imageid);
        SqlDataReader Expand_SqlDataReader = Expand_SqlCommand.ExecuteReader();
        if (Expand_SqlDataReader.HasRows)
        {
            // Appending to a null string with += works in C#, because null is treated as empty in
            // concatenation.
            myreturn += "<p align=\"center\">";
            while (Expand_SqlDataReader.Read())
            {
                myreturn += "<img src=\"" + Expand_SqlDataReader["image_path"].ToString().Trim() + "\" border=\"0\" alt=\"\" />";
            }
            myreturn += "</p>";
        }
        Expand_SqlDataReader.Close(); Expand_SqlCommand.Dispose();
        Expand_Conn.Close();
        Expand_Conn = null;

        return myreturn;
    }

    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
	
	/// <summary>
	/// Splits video_reply.html into a head (before &lt;!--&lt;1--&gt;), a marked row block and a
	/// tail (after &lt;!--1&gt;--&gt;). It fills one copy of the block per comment, newest first by
	/// id, and returns head + rows + tail. Any exception, including a missing template or a failed
	/// query, returns null.
	/// </summary>
	protected string getComments(string sourceid)
	{
		try
		{  
			string newstemplate = null;     
			string reValue = null;
			string  listTemp = null;
			string rebuildHtml = null;
			string ReServices = System_object.ReadFile(Server.MapPath("~/template/video_reply.html"));	
			string listTempDiv = "<!--<1-->" + System_object.GetsubString(ReServices, "<!--<1-->", "<!--1>-->") + "<!--1>-->";

			newstemplate = System_object.GetPreString(ReServices, "<!--<1-->");
			reValue = System_object.GetEndString(ReServices, "<!--1>-->");

			SqlConnection Expand_Conn = new SqlConnection(Conn_class.Return_Conn());
			Expand_Conn.Open();
			SqlCommand Expand_SqlCommand = new SqlCommand("select * from Lt_video_comments where sourceid=@sourceid order by id desc", Expand_Conn);
			Expand_SqlCommand.Parameters.AddWithValue("@sourceid", sourceid);
			SqlDataReader Expand_SqlDataReader = Expand_SqlCommand.ExecuteReader();
			while (Expand_SqlDataReader.Read())
			{
				// Each row starts again from the untouched block, so placeholders replaced for one
				// comment do not leak into the next.
				rebuildHtml = listTempDiv;
				rebuildHtml = rebuildHtml.Replace("$_item2", HttpUtility.HtmlEncode(Expand_SqlDataReader["username"].ToString().Trim()));
				rebuildHtml = rebuildHtml.Replace("$_item3", HttpUtility.HtmlEncode(Expand_SqlDataReader["contact"].ToString().Trim()));
				rebuildHtml = rebuildHtml.Replace("$_item5", Expand_SqlDataReader["comments_time"].ToString().Trim());
				// The text is decoded first and then encoded, so stored text that is already
				// entity-encoded is not encoded twice: "&lt;b&gt;" and "<b>" both end up as
				// "&lt;b&gt;".
				rebuildHtml = rebuildHtml.Replace("$_item6", HttpUtility.HtmlEncode(HttpContext.Current.Server.HtmlDecode(Expand_SqlDataReader["comments"].ToString().Trim())));
				// $_item1 and $_item4 are the same for every row and come from page words 8 and 9.
				rebuildHtml = rebuildHtml.Replace("$_item1", pageWords[8].ToString());
				rebuildHtml = rebuildHtml.Replace("$_item4", pageWords[9].ToString());
				listTemp += rebuildHtml + "\r";
			}

			Expand_SqlDataReader.Close(); Expand_SqlCommand.Dispose();
			Expand_Conn.Close();
			Expand_Conn = null;


			// With no comments listTemp is still null; the ?? turns it into "", so the result is
			// just head + tail. The block markers copied into every row are removed here.
			listTemp = (listTemp ?? "").Replace("<!--<1-->", "");
			listTemp = listTemp.Replace("<!--1>-->", "");
			// Only CRLF pairs are removed; the lone "\r" appended after each row stays unless a
			// "\n" directly follows it.
			listTemp = listTemp.Replace("\r\n", "");
			return newstemplate + listTemp + reValue;

		}
		catch (Exception)
		{
			return null;
		}

	}
    /// <summary>
    /// Builds two lists from VideoPicText.html and returns the filled template, or "" on any
    /// exception. Block 1 shows a picture and a title for rows whose source_image1 is longer than
    /// 10 characters, up to LeftItem rows. Block 2 shows title links for the other rows, up to
    /// RightItem rows. classid limits both lists to one class, and noclassid is a list of classes
    /// to leave out.
    /// </summary>
    public string VideoPicText(string classid, string noclassid, int Pic_width, int Pic_height, int LeftItem, int RightItem, int LeftIntBr, string LeftStrBr)
    {
        string myreturn = null;
        string SqlString = null;
        string SqlStringNew = null;
        string ClassTemp = null;
        string LtArticleListTemp = null;
        string LtArticleListTempNew = null;
        string LeftListHtml = "";
        string RightListHtml = "";
        string TempImage = null;
        string lastSourceid = null;
        bool hasNoClassid = false;
        int row = 0;

        try
        {
            if (noclassid != "" && noclassid != null)
            {
                hasNoClassid = true;
            }


            // When LeftItem is 0 or less, ClassTemp stays null and the query reads "select * ..."
            // with no row limit.
            if (LeftItem > 0)
            {
                ClassTemp = " top " + LeftItem + " ";
            }


            // Four query variants, depending on whether a class filter and an exclusion list are
            // given; all of them put the newest sourceid first.
            if (classid == null || classid == "")
            {

                if (hasNoClassid)
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where len(source_image1)>10 and classid not in(" + noclassid + ") order by sourceid desc";
                }
                else
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where len(source_image1)>10 order by sourceid desc";
                }
            }
            else
            {
                if (hasNoClassid)
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where len(source_image1)>10 and classid=" + classid + " and classid not in(" + noclassid + ") order by sourceid desc";
                }
                else
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where len(source_image1)>10 and classid=" + classid + " order by sourceid desc";
                }
            }


            lastSourceid = "0,";


            string Content = System_object.ReadFile(Server.MapPath("~/template/VideoPicText.html"));
            LtArticleListTemp = "<!--<1-->" + System_object.GetsubString(Content, "<!--<1-->", "<!--1>-->") + "<!--1>-->";
            LtArticleListTempNew = "<!--<2-->" + System_object.GetsubString(Content, "<!--<2-->", "<!--2>-->") + "<!--2>-->";

            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(SqlString, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                row++;
                lastSourceid = lastSourceid + sql数据读取Reader["sourceid"].ToString() + ",";

                SqlStringNew = LtArticleListTemp;
                // With a source_url, both the image and the title link to that URL, and the title
                // opens in a new window. Without one, they link to /html/video_{sourceid}.html.
                if (sql数据读取Reader["source_url"].ToString().Trim() != "" && sql数据读取Reader["source_url"].ToString().Trim() != null)
                {
                    TempImage = "<a href=\"" + sql数据读取Reader["source_url"].ToString() + "\"><img src=\"" + sql数据读取Reader["source_image1"] + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\" /></a>";
                    SqlStringNew = SqlStringNew.Replace("$_item2", "<a href=\"" + sql数据读取Reader["source_url"].ToString() + "\" title=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\" target=\"_blank\">" + sql数据读取Reader["source_title"].ToString().Trim() + "</a>");
                }
                else
                {
                    TempImage = "<a href=\"/html/video_" + sql数据读取Reader["sourceid"].ToString() + ".html\"><img src=\"" + sql数据读取Reader["source_image1"] + "\" width=\"" + Pic_width + "\" height=\"" + Pic_height + "\" border=\"0\" alt=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\" /></a>";					
					SqlStringNew = SqlStringNew.Replace("$_item2", "<a href=\"/html/video_" + sql数据读取Reader["sourceid"].ToString() + ".html\" title=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\">" + sql数据读取Reader["source_title"].ToString().Trim() + "</a>");					
                }
                SqlStringNew = SqlStringNew.Replace("$_item1", TempImage);

                // LeftStrBr goes after every LeftIntBr-th row. With LeftIntBr = 4, rows 4 and 8
                // get the separator; an empty LeftStrBr turns this off.
                if (row >= LeftIntBr && row % LeftIntBr == 0 && LeftStrBr != "")
                {
                    LeftListHtml = LeftListHtml + SqlStringNew + LeftStrBr + "\r";
                }
                else
                {
                    LeftListHtml = LeftListHtml + SqlStringNew + "\r";
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            // Cleared so that a RightItem of 0 or less means no limit, instead of reusing the left
            // limit.
            ClassTemp = null;
            lastSourceid = lastSourceid + "0";


            if (RightItem > 0)
            {
                ClassTemp = " top " + RightItem + " ";
            }

            // The second query has no image-length filter and only skips the ids already shown in
            // the first list.
            if (classid == null || classid == "")
            {

                if (hasNoClassid)
                {

                    SqlString = "select " + ClassTemp + "* from Lt_video_data where sourceid not in(" + lastSourceid + ") and classid not in(" + noclassid + ") order by sourceid desc";
                }
                else
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where sourceid not in(" + lastSourceid + ") order by sourceid desc";
                }
            }
            else
            {
                if (hasNoClassid)
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where sourceid not in(" + lastSourceid + ") and classid=" + classid + " and classid not in(" + noclassid + ") order by sourceid desc";

                }
                else
                {
                    SqlString = "select " + ClassTemp + "* from Lt_video_data where sourceid not in(" + lastSourceid + ") and classid=" + classid + " order by sourceid desc";

                }
            }
            SqlStringNew = null;

            Lt_SqlCommand = new SqlCommand(SqlString, Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                row++;
                lastSourceid = lastSourceid + sql数据读取Reader["sourceid"].ToString() + ",";

                SqlStringNew = LtArticleListTempNew;
                SqlStringNew = SqlStringNew.Replace("$_item1", "<a href=\"/html/video_"+sql数据读取Reader["sourceid"].ToString()+".html\" title=\"" + sql数据读取Reader["source_title"].ToString().Trim() + "\">" + sql数据读取Reader["source_title"].ToString().Trim() + "</a>");

                RightListHtml = RightListHtml + SqlStringNew + "\r";
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            Conn.Close();
            Conn = null;

            // Strips the markers copied into each filled row, then the CRLF pairs, for both lists.
            LeftListHtml = LeftListHtml.Replace("<!--<1-->", "");
            LeftListHtml = LeftListHtml.Replace("<!--1>-->", "");
            LeftListHtml = LeftListHtml.Replace("\r\n", "");

            RightListHtml = RightListHtml.Replace("<!--<2-->", "");
            RightListHtml = RightListHtml.Replace("<!--2>-->", "");
            RightListHtml = RightListHtml.Replace("\r\n", "");

            // LtArticleListTemp and LtArticleListTempNew are the exact marked substrings of
            // Content, so each Replace swaps the whole original block for its filled list.
            Content = Content.Replace(LtArticleListTemp, LeftListHtml);
            Content = Content.Replace(LtArticleListTempNew, RightListHtml);

            myreturn = Content;
        }
        catch (Exception)
        {
            myreturn = "";
        }
        return myreturn;
    }
}
