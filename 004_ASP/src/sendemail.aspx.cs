/*
 * Admin page that sends one message to a list of recipients, using SMTP settings stored in the
 * database. Page_Load checks the admin session and loads the labels. Button1_Click reads the first
 * Lt_stmpserver row, sends to each comma-separated address through SendEmail, and reports success
 * only if every send succeeded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_sendemail : System.Web.UI.Page
{
    ConnClass Conn_class = new ConnClass();
    SysClass System_object = new SysClass();

    public string[] pageWords;

    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            Response.Redirect("login.aspx");
        }
        
        // A null label set redirects here, before Button1_Click can read pageWords[6] or
        // pageWords[7].
        pageWords = System_object.PageWords(8, "sendemail.aspx", Server.MapPath("~/admin/xml/sendemail.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        string send_emailaddress = null;
        string send_emailpassword = null;
        string send_emailstmpserver = null;
        string send_emailport = null;

        Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();

        Lt_SqlCommand = new SqlCommand("select * from Lt_stmpserver", Conn);
        sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        // Only the first settings row is used. With no row, the four values stay null and the
        // attempt counts as one failure below.
        if (sql数据读取Reader.Read())
        {
            send_emailstmpserver = sql数据读取Reader["send_stmpserver"].ToString().Trim();
            send_emailaddress = sql数据读取Reader["send_address"].ToString().Trim();
            send_emailpassword = sql数据读取Reader["send_password"].ToString().Trim();
            send_emailport = sql数据读取Reader["send_port"].ToString().Trim();
        }
        sql数据读取Reader.Close();
        Lt_SqlCommand.Dispose();
        Conn.Close();
        Conn = null;


        string email_subject = this.email_subject.Text.Trim();
        string email_content = Lt_content.Value.Trim();
        string sendtoemail = this.sendtoemail.Text.Trim();

        // Counts failed sends plus a missing configuration; any non-zero total shows the error
        // label. Example: three recipients with one refused give 1, so pageWords[7] is shown even
        // though two messages went out.
        int noEmail = 0;

        if (send_emailstmpserver != null && send_emailaddress != null && send_emailpassword != null && send_emailport != null && email_subject != null)
        {
            // Each comma-separated piece is passed to SendEmail as it is, so a trailing comma adds
            // an empty entry to the list.
            string[] getEmailArray = sendtoemail.Split(',');

            for (int i = 0; i < getEmailArray.Length; i++)
            {
                if (!System_object.SendEmail(send_emailstmpserver, send_emailaddress, send_emailpassword, send_emailport, getEmailArray[i], email_subject, email_content))
                {
                    noEmail++;
                }
            }
        }
        else
        {
            noEmail++;
        }

        if (noEmail == 0)
        {
            Literal1.Text = "<font color=\"#0000ff\">" + pageWords[6] + "</font>";
        }
        else
        {
            Literal1.Text = "<font color=\"#ff0000\">" + pageWords[7] + "</font>";
        }
    }

    /// <summary>
    /// A missing session entry converts to an empty string and fails the emptiness test; any
    /// non-empty value counts as logged in.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool isRightLogin = false;

        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            isRightLogin = false;
        }
        else
        {
            isRightLogin = true;
        }
        return isRightLogin;
    }
}
