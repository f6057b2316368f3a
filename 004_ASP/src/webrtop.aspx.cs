/*
 * Lets a logged-in admin view and replace the notice text held in Lt_webrtopnotice. The first
 * request copies the stored text into Lt_content. Button1_Click clears the table, writes the
 * submitted text back as a single row, reports the outcome with pageWords[3] or [4], and reloads
 * the field from the table. The page's text is read from webrtop.xml.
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

public partial class admin_webrtop : System.Web.UI.Page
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

    protected void Page_Load(object sender, EventArgs e)
    {
        if (checkedUlogin() == false)
        {
            Response.Redirect("login.aspx");
        }

        // A null result means the page text could not be loaded, so the user is sent to the
        // message page before any pageWords entry is read.
        pageWords = System_object.PageWords(6, "webrtop.aspx", Server.MapPath("~/admin/xml/webrtop.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (!Page.IsPostBack)
        {
            showwebnotice();
        }
    }



    protected void showwebnotice()
    {      
        Conn_ = new SqlConnection(this.Conn_class.Return_Conn());
        Conn_.Open();
        Lt_SqlCommand_ = new SqlCommand("select * from Lt_webrtopnotice", Conn_);
        sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
        // The value comes from the first row's webnotice column; with no rows, Lt_content is left
        // unchanged.
        if (sql数据读取Reader_.Read())
        {
            Lt_content.Value = sql数据读取Reader_["webnotice"].ToString().Trim();
        }
        sql数据读取Reader_.Close();
        Lt_SqlCommand_.Dispose();
        Conn_.Close();
        Conn_ = null;

       
    }

    protected void Button1_Click(object sender, EventArgs e)
    {

        string content = Lt_content.Value;
        // The insert is attempted only when the delete reports true. A successful delete followed
        // by a failed insert leaves Lt_webrtopnotice with no rows and shows the failure text.
        if (this.Conn_class.执行sql语句("delete from Lt_webrtopnotice") && insertwebnotice(content))
        {
            
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[3] + "</font>";
            // The field is read back from the table after either outcome, so it shows the stored
            // state.
            showwebnotice();
        }
        else
        {
           
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[4] + "</font>";
            showwebnotice();
        }
    }


    private bool insertwebnotice(string content)
    {
        try
        {
            using (SqlConnection conn = new SqlConnection(this.Conn_class.Return_Conn()))
            using (SqlCommand cmd = new SqlCommand("insert into Lt_webrtopnotice(webnotice) values(@webnotice)", conn))
            {
                // Passing the text as a parameter keeps quotes in it from changing the statement.
                cmd.Parameters.AddWithValue("@webnotice", content);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        catch (SqlException)
        {
            // A database error returns false here; exceptions of other types are not caught. The
            // using blocks still dispose the command and connection.
            return false;
        }
    }


    //检查用户是否登陆
    protected bool checkedUlogin()
    {
        bool result = false;
        // Convert.ToString yields "" for a null session entry, so the null test never matches and
        // the empty test covers both cases.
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
