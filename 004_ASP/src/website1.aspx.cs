/*
 * Lists the rows of Lt_website_bak as an HTML table for a logged-in admin, with page text from
 * website.xml. showInfoClass runs on a first request and sorts rows by parentid and then
 * class_order. It marks each row by whether its parentid is "0" and HTML-encodes every database
 * value before putting it into the markup. The finished table is assigned to Class_Label in one
 * step.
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

public partial class admin_website1 : System.Web.UI.Page
{
	
	/// <summary>
		/// Fields
		/// </summary>
	private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] pageWords;
    
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
	
	public string classid;

	protected void Page_Load(object sender, EventArgs e)
	{
		if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
		
        // This page reads pageWords entries 1, 3, 5, 6, 17, 21, 22 and 23, so the XML must supply
        // entries up to index 23; a null array redirects first.
        pageWords = System_object.PageWords(25, "website.aspx", Server.MapPath("~/admin/xml/website.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
		
       if (!IsPostBack)
		{
			showInfoClass();
			Copy_right_html.Text = System_object.Authour();

        }
	}
	

	
	//#name: 读取栏目分类
    //*******************************************

    protected void showInfoClass()
    {
        string Ltrn = "";
        Conn = new SqlConnection(this.Conn_class.Return_Conn());
        Conn.Open();
        // Sorting by parentid first groups rows that share a parent, and class_order orders them
        // within each group.
        Lt_SqlCommand = new SqlCommand("select * from Lt_website_bak order by parentid asc,class_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        Ltrn += "<table width=\"99%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // The six columns are a type marker, class_name, class_order, file_name, file_name1 and a
        // link to file_url, headed by pageWords 17, 1, 3, 5, 23 and 6.
        Ltrn = Ltrn + "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[17] + "</td><td align=\"center\">&nbsp;" + pageWords[1] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;" + pageWords[5] + "</td><td align=\"center\">&nbsp;" + pageWords[23] + "</td><td align=\"center\">&nbsp;" + pageWords[6] + "</td></tr>";
        while (sql数据读取Reader.Read())
        {
			 string classid = sql数据读取Reader["classid"].ToString().Trim();
            Ltrn += "<tr bgcolor=\"#E8F1FF\">";
			
			// The comparison is on trimmed text. A parentid of 0 gives pageWords[21] in blue, and
			// any other value, an empty one included, gives pageWords[22] in red.
			if (sql数据读取Reader["parentid"].ToString().Trim() == "0")
             {
                Ltrn = Ltrn + "<td height=\"30\" align=\"center\">&nbsp;<font color=\"#0000cc\">"+pageWords[21]+"</font></td>";
             }
             else
             {
                Ltrn = Ltrn + "<td height=\"30\" align=\"center\">&nbsp;<font color=\"#ff0000\">"+pageWords[22]+"</font></td>";
             }

			// HtmlEncode keeps characters such as < or & in stored values from being read as
			// markup, because the label renders its Text as it is.
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["class_name"].ToString().Trim()) + "</td>";
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["class_order"].ToString().Trim()) + "</td>";
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["file_name"].ToString().Trim()) + "</td>";
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;" + HttpUtility.HtmlEncode(sql数据读取Reader["file_name1"].ToString().Trim()) + "</td>";
			// The URL is attribute-encoded inside href and text-encoded as the link text; target
			// _blank opens it in a new window.
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;<a href=\""+ HttpUtility.HtmlAttributeEncode(sql数据读取Reader["file_url"].ToString().Trim()) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(sql数据读取Reader["file_url"].ToString().Trim()) + "</a></td>";	
            Ltrn += "</tr>";
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Ltrn += "</table>";
        Conn.Close();
        Conn = null;
        // The label receives the complete table only after the reader and connection are closed.
        Class_Label.Text = Ltrn;
    }




    //检查用户是否登陆
    protected bool checkedUlogin()
    {
        bool result = false;
        // Convert.ToString turns a missing session value into "", so only a non-empty
        // Adm_EvvobexLoginID passes.
        if (System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || System.Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            result = false;
        }
        else
        {
            result = true;
        }
        return result;
    }
}
