/*
 * Renders one photo record picked by the id query value. Page_Load reads the Lt_photo_data row and
 * lets its page_title, page_keywords and page_description override entries 0, 3 and 4 of
 * WebPageKeyWords. It then fills the title, large image, text, extra images from EfectImages and
 * the comment list from getComments. PhotoList1Col and ArticleList1Col build lists from a
 * template, where the whole template is Temp[0] and a repeated item is Temp[1]. Each matching row
 * fills a copy of the item through $_itemN replacements, and the joined rows replace the item
 * inside the template. The list builders reuse the shared Conn, Lt_SqlCommand and reader fields,
 * while EfectImages and getComments open their own connections.
 */
using System;

using System.Resources;  
using System.Web;  
using System.Web.Security;  
using System.Web.SessionState;  
using System.Web.UI;  
using System.Web.UI.HtmlControls;  
using System.Web.UI.WebControls;  
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


public class photo : System.Web.UI.Page {

    protected publish_webtop Pager1;
    protected Literal PhotoTitle;
    protected Literal PhotoLarge;
    protected Literal PhotoText;
    protected Literal EfectImagesData;
    protected Literal LiteralComments;
    protected Literal WebCopyRight;

    public string[] WebPageKeyWords;
    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    /// <summary>
    /// Set only when an id is supplied, after passing through Check_Integer.
    /// </summary>
    public string photoid;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        //载入页面配置词汇
        pageWords = System_object.PageWords(10,"photo.aspx",Server.MapPath("~/xml/photo.xml"));
        if(pageWords==null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        // On a postback nothing is reloaded.
        if(!IsPostBack)
        {
            string title_=null;
            string keywords_=null;
            string description_=null;
            // Site-wide defaults are loaded first so that the record's own page fields can
            // override single entries below.
            WebPageKeyWords = Conn_class.WebPageKeyWords();
            WebCopyRight.Text = Conn_class.getWebCopyRight();          
            
            // Without an id the literals stay empty and no comments are loaded.
            if(Request.QueryString["id"]!=null && Request.QueryString["id"]!="")
            {                              
                photoid = System_object.Check_Integer(Request.QueryString["id"].ToString());
                Conn = new SqlConnection(Conn_class.Return_Conn());	
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("select * from Lt_photo_data where photoid=@photoid",Conn);
                // A null id is sent as DBNull, because a parameter whose Value is null counts as
                // not supplied; DBNull compares as unknown, so no row matches.
                Lt_SqlCommand.Parameters.AddWithValue("@photoid",(object)photoid ?? DBNull.Value);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if(sql数据读取Reader.Read())
                {
                    //写入独立页面信息
                    title_ = sql数据读取Reader["page_title"].ToString().Trim();
                    // Empty page fields keep the defaults; writing indexes 0, 3 and 4 needs an
                    // array of at least five entries.
                    if(title_!="")
                    {			
                        WebPageKeyWords[0]=title_;
                    }
                    keywords_ = sql数据读取Reader["page_keywords"].ToString().Trim();
                    if(keywords_!="")
                    {			
                        WebPageKeyWords[3]=keywords_;
                    }
                    description_ = sql数据读取Reader["page_description"].ToString().Trim();
                    if(description_!="")
                    {			
                        WebPageKeyWords[4]=description_;
                    }
                    //读取记录显示
                    PhotoTitle.Text=sql数据读取Reader["photo_title"].ToString().Trim();
                    
                    // The large image is shown only when photo_image2 holds a path.
                    if(sql数据读取Reader["photo_image2"].ToString().Trim()!="" && sql数据读取Reader["photo_image2"].ToString().Trim()!=null)
                    {
                        PhotoLarge.Text="<img src=\""+sql数据读取Reader["photo_image2"].ToString().Trim()+"\" border=\"0\" alt=\""+sql数据读取Reader["photo_title"].ToString().Trim()+"\" />";
                    }
                    
                    PhotoText.Text=sql数据读取Reader["photo_content"].ToString().Trim();                    
                    
                    // EfectImages opens a separate connection, which it needs because this reader
                    // is still open on Conn and a connection serves one active reader at a time
                    // unless multiple active result sets are enabled.
                    EfectImagesData.Text=EfectImages(sql数据读取Reader["imageid"].ToString().Trim());
                }
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn=null;
                
                // Comments are fetched after the main connection closes and run even when no photo
                // row matched the id.
                LiteralComments.Text=getComments(photoid);
            }            
        }
    }
    
    /*
    //返回轮换图片效果
    */
    protected string EfectImages(string imageid)
    {
        // Appending to a null string concatenates as if it were empty; with no approved rows
        // (confirmid=1) the method returns null, and the literal renders nothing.
        string output_str=null;
        SqlConnection ImageConn = new SqlConnection(Conn_class.Return_Conn());	
        ImageConn.Open();
        SqlCommand cmd = new SqlCommand("select * from Lt_upphoto_image where imageid=@imageid and confirmid=1",ImageConn);
        cmd.Parameters.AddWithValue("@imageid",(object)imageid ?? DBNull.Value);
        SqlDataReader imgReader = cmd.ExecuteReader();
        
        // HasRows prevents an empty paragraph when there are no images.
        if(imgReader.HasRows)
        {
            output_str+="<p align=\"center\">";
            while(imgReader.Read())
            {
                output_str+="<img src=\""+imgReader["image_path"].ToString().Trim()+"\" border=\"0\" alt=\"\" />";
                output_str+="<br />"+imgReader["image_text"].ToString().Trim()+"<br /><br />";
            }
            output_str+="</p>";
        }
        imgReader.Close();
        cmd.Dispose();
        ImageConn.Close();
        ImageConn=null;

        return output_str;
    }
    
    /*
    //页面广告调用函数
    */
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
    
    /*
    //图片栏目列表
    //classid非空,选定栏目显示内容；为空，选择除noclassid外的所有栏目；
    // noclassid 为空，无排除栏目，非空，排除指定类别；
    //showItem,要显示记录的条数，输入小于等于0，显示所有数据；
    // 用法：Replace_Demo.Text = PhotoList1Col("20","",10);
    */
    
    public string PhotoList1Col(string classid,string noclassid,int showItem)
    {
        // Any failure returns an empty string, unlike getComments, which returns null.
        try
        {
            string sql_str=null;
            string TopStr=null;
            string item_str=null;
            string out_photoListItem=null;
            bool isNotId=false;

            // noclassid is a comma-separated id list placed inside NOT IN, for example "3,5" gives
            // not in(3,5).
            if(noclassid!="" && noclassid!=null)
            {
                isNotId=true;
            }            
            // When showItem is 0 or less, TopStr stays null, and string concatenation treats null
            // as empty, so every row is selected.
            if(showItem>0)
            {
                TopStr=" top "+showItem+" ";
            }
            
            //形成不同参数下的Sql语句
            if(classid=="" || classid==null)
            {
                if(isNotId)
                {
                    sql_str="select "+TopStr+"* from Lt_photo_data where classid not in("+noclassid+") order by photoid desc";
                }                
                else
                {
                    sql_str="select "+TopStr+"* from Lt_photo_data order by photoid desc";
                }            
            }
            else
            {
                if(isNotId)
                {
                    sql_str="select "+TopStr+"* from Lt_photo_data where classid="+classid+" and classid not in("+noclassid+") order by photoid desc";
                }                
                else
                {
                    // For example, PhotoList1Col("20","",10) produces "select  top 10 * from
                    // Lt_photo_data where classid=20 order by photoid desc".
                    sql_str="select "+TopStr+"* from Lt_photo_data where classid="+classid+" order by photoid desc";
                }                     
            }
            //读Article列表模板
            string MainStr=null;
            string PhotoListItem=null;
            
            string[] Temp = Conn_class.getTemplate(Server.MapPath("~/template/PhotoList1Col.html"),1);
            PhotoListItem = Temp[1];
            
            //读取数据库数据，代入模板输出。            
            Conn	= new SqlConnection(Conn_class.Return_Conn());	
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sql_str,Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

            while(sql数据读取Reader.Read())
            {
                //PhotoListItem
                out_photoListItem=PhotoListItem;
                // $_item2 receives the time and $_item1 a link to photo.aspx carrying the row's
                // photoid.
                out_photoListItem=out_photoListItem.Replace("$_item2",sql数据读取Reader["photo_time"].ToString());
                out_photoListItem=out_photoListItem.Replace("$_item1","<a href=\"photo.aspx?id="+sql数据读取Reader["photoid"].ToString()+"\" title=\""+sql数据读取Reader["photo_title"].ToString().Trim()+"\">"+sql数据读取Reader["photo_title"].ToString().Trim()+"</a>");
                
                item_str=item_str+out_photoListItem+"\r";
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn=null;
            
            // The filled items replace the item fragment inside the full template; with no rows
            // the fragment is simply removed.
            Temp[0]=Temp[0].Replace(Temp[1],item_str);
            MainStr=Temp[0];

            return MainStr;
        }
        catch(System.Exception) 
        {
            return "";
        }
    }
    
    /*
    //获取相关图文函数。用途：获取指定栏目下的关联图文数据列表。
    //参数：classid,栏目编号;noclassid,排除的栏目编号,以","分隔;showItem，显示数量;Pic_width,图片宽度。
    */
    public string ArticleList1Col(string classid,string noclassid,int showItem,int Pic_width)
    {
        // Follows the same SQL forms as PhotoList1Col, but reads Lt_article_data_view ordered by
        // articleid and links to article.aspx.
        try
        {
            string sql_str=null;
            string TopStr=null;
            string item_str=null;
            string out_articleListItem=null;
            string images1_str=null;
            bool isNotId=false;
            
            if(noclassid!="" && noclassid!=null)
            {
                isNotId=true;
            }

            if(showItem>0)
            {
                TopStr=" top "+showItem+" ";
            }

            //形成不同参数下的Sql语句
            if(classid=="" || classid==null)
            {
                if(isNotId)
                {
                    sql_str="select "+TopStr+"* from Lt_article_data_view where classid not in("+noclassid+") order by articleid desc";
                }                
                else
                {
                    sql_str="select "+TopStr+"* from Lt_article_data_view order by articleid desc";
                }                      
            }
            else
            {
                if(isNotId)
                {
                    sql_str="select "+TopStr+"* from Lt_article_data_view where classid="+classid+" and classid not in("+noclassid+") order by articleid desc";
                }                
                else
                {
                    sql_str="select "+TopStr+"* from Lt_article_data_view where classid="+classid+" order by articleid desc";
                }                    

            }               
                 
            
            //读Article列表模板
            string MainStr=null;
            string ArticleListItem=null;
            
            //读取模版
            string[] Temp = Conn_class.getTemplate(Server.MapPath("~/template/ArticleList1Col.html"),1);
            ArticleListItem = Temp[1];           

            Conn	= new SqlConnection(Conn_class.Return_Conn());	
            Conn.Open();
            Lt_SqlCommand = new SqlCommand(sql_str,Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while(sql数据读取Reader.Read())
            {
                out_articleListItem=ArticleListItem;
                out_articleListItem=out_articleListItem.Replace("$_item2",sql数据读取Reader["article_time"].ToString());
                
                // An image link is used only when image_title is not "0" and article_image1 holds
                // a path; the width comes from Pic_width, and every other row gets a title link.
                if(sql数据读取Reader["image_title"].ToString().Trim()!="0" && sql数据读取Reader["article_image1"].ToString().Trim()!=null && sql数据读取Reader["article_image1"].ToString().Trim()!="")
                {
                    images1_str="<a href=\"article.aspx?id="+sql数据读取Reader["articleid"].ToString()+"\"><img src=\""+sql数据读取Reader["article_image1"]+"\" width=\""+Pic_width+"\" border=\"0\" alt=\""+sql数据读取Reader["article_title"].ToString().Trim()+"\" /></a>";
                    
                    out_articleListItem=out_articleListItem.Replace("$_item1",images1_str);
                }
                else
                {
                    out_articleListItem=out_articleListItem.Replace("$_item1","<a href=\"article.aspx?id="+sql数据读取Reader["articleid"].ToString()+"\" title=\""+sql数据读取Reader["article_title"].ToString().Trim()+"\">"+sql数据读取Reader["article_title"].ToString().Trim()+"</a>");
                }

                item_str=item_str+out_articleListItem+"\r";
            }

            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn=null;
            
            Temp[0]=Temp[0].Replace(Temp[1],item_str);
            MainStr=Temp[0];               

            return MainStr;
        }
        catch(System.Exception) 
        {
            return "";
        }
    }
    
    //读取留言列表
    protected string getComments(string photoid)
    {
        // Splits photo_reply.html on the markers "<!--<1-->" and "<!--1>-->": the text before the
        // first marker is the head, the text after the second marker is the tail, and the marked
        // block, markers included, is the row item.
        try
        {
           
            //读取评论模版数据
            string MainStr=null;
            string CommentRowItem=null;
            string output_str=null;
            string item_str=null;
            
            string reply_template=null;
            string save_str_0=null;
            string save_str_1=null;
            
            reply_template=System_object.ReadFile(Server.MapPath("~/template/photo_reply.html"));
            
			save_str_0="<!--<1-->"+System_object.GetsubString(reply_template,"<!--<1-->","<!--1>-->")+"<!--1>-->";
			save_str_1=System_object.GetPreString(reply_template,"<!--<1-->");
            MainStr =System_object.GetEndString(reply_template,"<!--1>-->");
			CommentRowItem = save_str_0;
			
            SqlConnection Conn2	= new SqlConnection(Conn_class.Return_Conn());	
            Conn2.Open();
            SqlCommand cmd = new SqlCommand("select * from Lt_photo_comments where photoid=@photoid order by id desc",Conn2);
            cmd.Parameters.AddWithValue("@photoid",(object)photoid ?? DBNull.Value);
            SqlDataReader reader = cmd.ExecuteReader();
            // Comments come newest first, by descending id.
            while(reader.Read())
            {   
                output_str=CommentRowItem;
                output_str=output_str.Replace("$_item2",reader["username"].ToString().Trim());
                output_str=output_str.Replace("$_item3",reader["contact"].ToString().Trim());
                output_str=output_str.Replace("$_item5",reader["comments_time"].ToString().Trim());
                // Decoding before encoding keeps stored text from being double-encoded:
                // "&lt;b&gt;" decodes to "<b>" and comes back as "&lt;b&gt;", and a raw "<b>" ends
                // up the same way.
                output_str=output_str.Replace("$_item6",HttpContext.Current.Server.HtmlEncode(HttpContext.Current.Server.HtmlDecode(reader["comments"].ToString().Trim())));
                // The row labels come from pageWords[8] and pageWords[9], so the page words must
                // hold at least ten entries.
                output_str=output_str.Replace("$_item1",pageWords[8].ToString());
                output_str=output_str.Replace("$_item4",pageWords[9].ToString());
                item_str=item_str+output_str+"\r";
            }
            reader.Close();
            cmd.Dispose();
            Conn2.Close();
            Conn2=null;

            // With no comments item_str is null, so it is coalesced and the head and tail are
            // joined around an empty list.
            item_str=(item_str ?? "").Replace("<!--<1-->","");
            item_str=item_str.Replace("<!--1>-->","");
            // The markers and the "\r\n" pairs are stripped, while a lone "\r" between rows stays
            // unless a "\n" follows it.
            item_str=item_str.Replace("\r\n","");
            
            MainStr=save_str_1+item_str+MainStr;
          
            return MainStr;
        }
        catch(System.Exception)
        {
            // On any failure the literal receives null and shows no comments.
            return null;
        }       
    }         
}
