using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_catalogclass : System.Web.UI.Page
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
	public string catalogid;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Response.Redirect with only a URL ends the response, so nothing below runs for a visitor
		// without a login ID.
		if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }
		
        // Entries 1 through 6 of pageWords are read on this page, so a null array sends the user
        // to the message page instead of failing on those reads.
        pageWords = System_object.PageWords(7, "catalogclass.aspx", Server.MapPath("~/admin/xml/catalogclass.xml"));
        if (pageWords == null)
        {
            Response.Redirect("../message.aspx?err=pagecfg");
        }
		
        if (!Page.IsPostBack)
        {
            // When the query string has action=err, pageWords[1] is shown in ShowLabel; any other
            // value leaves that label as it is.
            if (Request.QueryString["action"] == "err")
            {
				ShowLabel.Text = pageWords[1];
            }
			
            showwebcatalog(); 
			Copy_right_html.Text = System_object.Authour(); 

        }
	}


 
         
    /********************************************
    ** 浏览网站分类信息
    ** **************************************************/

    protected void showwebcatalog()
    {
        string Ltrn = "";
        Conn = new SqlConnection(this.Conn_class.Return_Conn());
        Conn.Open();
        // Rows come out in ascending catalog_order, so the table follows that column rather than
        // catalogid.
        Lt_SqlCommand = new SqlCommand("select * from Lt_catalog order by catalog_order ASC", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();

        Ltrn += "<table width=\"95%\" border=\"0\" cellpadding=\"2\" cellspacing=\"1\" bgcolor=\"#dedede\">";
        // The header row labels the id, name, order and link columns with pageWords[2] to [5], in
        // that order.
        Ltrn = Ltrn + "<tr bgcolor=\"#f6f6f6\"><td height=\"30\" align=\"center\">&nbsp;" + pageWords[2] + "</td><td align=\"center\">&nbsp;" + pageWords[3] + "</td><td align=\"center\">&nbsp;" + pageWords[4] + "</td><td align=\"center\">&nbsp;" + pageWords[5] + "</td></tr>";
        while (sql数据读取Reader.Read())
        {
            string catalogid = sql数据读取Reader["catalogid"].ToString().Trim();           
            Ltrn += "<tr bgcolor=\"#E8F1FF\">";            
            Ltrn = Ltrn + "<td height=\"30\" align=\"center\">&nbsp;" + sql数据读取Reader["catalogid"].ToString().Trim() + "</td>";
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;" + sql数据读取Reader["catalog_name"].ToString().Trim() + "</td>";
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;" + sql数据读取Reader["catalog_order"].ToString().Trim() + "</td>";
			// The edit link carries the trimmed catalogid, so a stored id of "3 " becomes
			// catalogid=3 in the link.
			Ltrn = Ltrn + "<td align=\"center\">&nbsp;<a href=\"setcatalog.aspx?catalogid=" + sql数据读取Reader["catalogid"].ToString().Trim() + "\">" + pageWords[6] + "</a></td>";	
            Ltrn += "</tr>";
        }
        // The reader is closed before the connection. The whole string is then assigned to the
        // label at once, and the label renders it as markup.
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Ltrn += "</table>";
        Conn.Close();
        Conn = null;
        Class_Label.Text = Ltrn;
    }


    //检查用户是否登陆
    protected bool checkedUlogin()
    {
        bool result = false;
        // Convert.ToString turns a missing session value into an empty string, so an absent
        // Adm_EvvobexLoginID and an empty one both count as not logged in.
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
