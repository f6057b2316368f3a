/*
 * Shows one submitted project record, read-only, to an admin. After the session and label checks,
 * a first load takes id from the query string. It reads the matching Lt_object_code row with a
 * parameterized query and copies each field, HTML-encoded, into the page's controls. If the row
 * has a stored file path, a link to /downfile.aspx carrying that path is shown instead of the
 * file.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class admin_projectview : System.Web.UI.Page
{
    private ConnClass Conn_class = new  ConnClass();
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

        // This label set is read at index 14 for the download link text.
        pageWords = System_object.PageWords(15, "projectview.aspx", Server.MapPath("~/admin/xml/projectview.xml"));
        if (pageWords==null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }

        if (this.Page.IsPostBack == false)
        {
            // An absent or empty id sends the admin to right.aspx, so the query never runs without
            // a value.
            if (Request.QueryString["id"] == "" || Request.QueryString["id"] == null)
            {
                Response.Redirect("right.aspx");
            }
            else
            {
                string infoId = Request.QueryString["id"].ToString();

                Conn_ = new SqlConnection(Conn_class.Return_Conn());
                Conn_.Open();
                Lt_SqlCommand_ = new SqlCommand("select * from Lt_object_code where codeid=@codeid", Conn_);
                // The id is passed as a string parameter, leaving its comparison with codeid to
                // the database.
                Lt_SqlCommand_.Parameters.AddWithValue("@codeid", infoId);
                sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();

                // When no row matches, every control keeps its markup default and the page still
                // renders.
                if (sql数据读取Reader_.Read())
                {
                    code_title.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["code_title"].ToString().Trim());
                    tech_lang.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["tech_lang"].ToString().Trim());
                    operation_os.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["operation_os"].ToString().Trim());
                    code_time.Text=HttpUtility.HtmlEncode(sql数据读取Reader_["code_time"].ToString().Trim());
                    code_money.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_money"].ToString().Trim());
                    code_exp.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_exp"].ToString().Trim());
                    string fPath = sql数据读取Reader_["code_file"].ToString().Trim();
                    // Only a non-empty path produces a link. The path is URL-encoded into fp, so
                    // files/a b.zip becomes files%2fa+b.zip.
                    if (fPath != "" && fPath != null)
                        FileUpload1.Text = "[<a href=\"/downfile.aspx?fp=" + HttpUtility.UrlEncode(fPath) + "\">" + pageWords[14] + "</a>]";
                    user_name.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_name"].ToString().Trim());
                    user_telephone.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_telephone"].ToString().Trim());
                    user_qq.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_qq"].ToString().Trim());
                    user_email.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["user_email"].ToString().Trim());
                    code_now.Text = HttpUtility.HtmlEncode(sql数据读取Reader_["code_now"].ToString().Trim());
                }
                // The reader, command and connection are released in that order once the single
                // row has been copied.
                sql数据读取Reader_.Close();
                Lt_SqlCommand_.Dispose();
                Conn_.Close();
                Conn_ = null;
            }

        }
    }

    /// <summary>
    /// True only when the admin login ID in session converts to a non-empty string. Page_Load
    /// redirects to login.aspx otherwise.
    /// </summary>
    protected bool checkedUlogin()
    {
        bool loginState = false;
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == null || Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
            loginState = false;
        else
            loginState = true;
        return loginState;
    }
}
