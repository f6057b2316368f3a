/*
 * Builds an admin table of forum topics for one category, or for every category when classid is 0,
 * with a replies link and a delete link to doinfo.aspx for each topic. Page_Load checks the
 * session, loads the page words, reads the rows newest first and writes the finished HTML into
 * Class_Label.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

//论坛栏目的主题列表（classid=0 为全部），带 doinfo 的删除链接
public partial class admin_bbs_list : System.Web.UI.Page
{
    protected Literal Class_Label;
    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();
    public string[] pageWords;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Convert.ToString gives an empty string for a missing session value, so a visitor without
        // a login is redirected and the request ends before any topic is read.
        if (Convert.ToString(Session["Adm_EvvobexLoginID"]) == "")
        {
            Response.Redirect("login.aspx");
        }
        pageWords = System_object.PageWords(6, "bbs_list.aspx", Server.MapPath("~/admin/xml/bbs_list.xml"));
        string classid = System_object.Check_Integer(Request.QueryString["classid"]);
        string str = "<table>";
        str += "<tr><td>" + pageWords[1] + "</td><td>" + pageWords[2] + "</td><td>" + pageWords[3] + "</td><td></td><td></td></tr>";
        SqlConnection Conn = new SqlConnection(Conn_class.Return_Conn());
        Conn.Open();
        // Passing 0 makes the second test true for every row, so all topics are listed.
        SqlCommand Lt_SqlCommand = new SqlCommand("select * from Lt_bbs_data where classid=@classid or @classid=0 order by bbsid desc", Conn);
        Lt_SqlCommand.Parameters.AddWithValue("@classid", int.Parse(classid));
        SqlDataReader sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
        while (sql数据读取Reader.Read())
        {
            string bbsid = sql数据读取Reader["bbsid"].ToString();
            str += "<tr><td>" + HttpUtility.HtmlEncode(sql数据读取Reader["bbs_title"].ToString().Trim()) + "</td>";
            str += "<td>" + HttpUtility.HtmlEncode(sql数据读取Reader["user_name"].ToString().Trim()) + "</td>";
            str += "<td>" + sql数据读取Reader["bbs_time"].ToString() + "</td>";
            str += "<td><a href=\"bbs_replys.aspx?id=" + bbsid + "\">" + pageWords[4] + "</a></td>";
            // The delete link carries the topic id, the current classid, the topic's bbs_file path
            // URL-encoded, and a token from DeleteToken.
            str += "<td><a href=\"doinfo.aspx?id=" + bbsid + "&classid=" + classid + "&fp=" + HttpUtility.UrlEncode(sql数据读取Reader["bbs_file"].ToString().Trim()) + "&action=delbbstitle&token=" + System_object.DeleteToken("doinfo_token") + "\">" + pageWords[5] + "</a></td></tr>";
        }
        sql数据读取Reader.Close();
        Conn.Close();
        Class_Label.Text = str + "</table>";
    }
}
