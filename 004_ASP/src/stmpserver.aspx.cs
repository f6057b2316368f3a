/*
 * Edits the outgoing mail server record in Lt_stmpserver. The first load copies the server, sender
 * address and port of the first row into the text boxes; the password box is not filled. Saving
 * cleans the inputs through SysClass, deletes every row and inserts one new row. It then shows
 * pageWords[6] on success or pageWords[7] otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
 
/// <summary>
/// admin_stmpserver 的摘要说明
/// </summary>
public partial class admin_stmpserver : System.Web.UI.Page
{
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
        if (checkedUlogin() == false) { Response.Redirect("login.aspx"); }

        pageWords = System_object.PageWords(8, "stmpserver.aspx", Server.MapPath("~/admin/xml/stmpserver.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (!Page.IsPostBack)
        {
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_stmpserver", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            // Only the first row is read; the save below keeps the table to one row.
            if (sql数据读取Reader.Read())
            {
                send_stmpserver.Text = sql数据读取Reader["send_stmpserver"].ToString().Trim();
                send_address.Text = sql数据读取Reader["send_address"].ToString().Trim();
                send_port.Text = sql数据读取Reader["send_port"].ToString().Trim();
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string stmp_ = System_object.我要替换字符串内容(send_stmpserver.Text);
        string address_ = System_object.我要替换字符串内容(send_address.Text);
        string password_ = System_object.Pwd_Replace(send_password.Text);
        // The port is converted with Convert.ToInt32 inside the try below, so a value it can't
        // parse is caught and ends as the failure text.
        string port_ = System_object.Check_Integer(send_port.Text);
        // Rows are removed before the insert runs, so a failed insert leaves the table without a
        // row. If the delete itself fails, nothing is inserted.
        if (Conn_class.执行sql语句("delete from Lt_stmpserver") == true)
        {
            bool inserted = false;
            try
            {
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                Lt_SqlCommand = new SqlCommand("insert into Lt_stmpserver(send_stmpserver,send_address,send_password,send_port) values(@send_stmpserver,@send_address,@send_password,@send_port)", Conn);
                Lt_SqlCommand.Parameters.AddWithValue("@send_stmpserver", stmp_);
                Lt_SqlCommand.Parameters.AddWithValue("@send_address", address_);
                Lt_SqlCommand.Parameters.AddWithValue("@send_password", password_);
                Lt_SqlCommand.Parameters.AddWithValue("@send_port", Convert.ToInt32(port_));
                Lt_SqlCommand.ExecuteNonQuery();
                inserted = true;
            }
            catch (Exception) { }
            finally
            {
                // The command and connection are released whether or not the insert succeeded.
                if (Lt_SqlCommand != null) { Lt_SqlCommand.Dispose(); }
                if (Conn != null) { Conn.Close(); Conn = null; }
            }
            // inserted stays false when the insert threw, since the catch above discards the
            // error; the failure text at the end is then shown.
            if (inserted == true)
            {
                // Waits half a second before showing the success text, then returns so the failure
                // message at the end is skipped.
                System.Threading.Thread.Sleep(500);
                Literal1.Text = "<font color=\"#0000ff\">" + pageWords[6] + "</font>";
                return;
            }
        }
        Literal1.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
    }
    #region checkedUlogin 检测用户是否登陆（check whether the user is land and authenticated)
    /// <summary>
    /// True only when Session["Adm_LantLoginID"] converts to a non-empty string.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool flag = false;
        if (Convert.ToString(Session["Adm_LantLoginID"]) == null || Convert.ToString(Session["Adm_LantLoginID"]) == "")
        {
            flag = false;
        }
        else
        {
            flag = true;
        }
        return flag;
    }
    #endregion
}
