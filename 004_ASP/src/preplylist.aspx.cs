/*
 * Checks for an admin session, then lists every comment stored for the photo id in the query
 * string, newest first, as rows of an HTML table placed in Literal1. The four column headers come
 * from an XML page-word file.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

// The comments of one photo, opened from photo_list's comments link.
public class admin_preplylist : System.Web.UI.Page
{
    protected Literal Literal1;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    public string[] pageWords;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing session value into "", so both a missing and an empty
        // login id send the user to login.aspx. Response.Redirect ends the request there.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            Response.Redirect("login.aspx");
        }
        // The header uses words 1 to 4, so the file must yield at least 5 entries.
        pageWords = System_object.PageWords(5, "preplylist.aspx", Server.MapPath("~/admin/xml/preplylist.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        string list = "<table border=\"1\"><tr><td>" + pageWords[1] + "</td><td>" + pageWords[2] + "</td><td>" + pageWords[3] + "</td><td>" + pageWords[4] + "</td></tr>\r";
        SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        SqlCommand cmd = new SqlCommand("select * from Lt_photo_comments where photoid=@photoid order by id desc", Conn);
        cmd.Parameters.AddWithValue("@photoid", System_object.Check_Integer(Request.QueryString["id"]));
        SqlDataReader rs = cmd.ExecuteReader();
        // Each stored comment adds one table row. Username and contact are encoded here, while the
        // comment text is written as stored.
        while (rs.Read())
        {
            // getinfo.aspx stores the comment text HtmlEncoded.
            list += "<tr><td>" + HttpUtility.HtmlEncode(rs["username"].ToString().Trim()) + "</td><td>" + rs["comments_time"].ToString().Trim() + "</td><td>" + rs["comments"].ToString().Trim() + "</td><td>" + HttpUtility.HtmlEncode(rs["contact"].ToString().Trim()) + "</td></tr>\r";
        }
        rs.Close();
        cmd.Dispose();
        Conn.Close();
        Literal1.Text = list + "</table>";
    }
}
