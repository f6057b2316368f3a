using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class MapPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
        /// <summary>
        /// Filled by Conn_class.WebPageWords. Indices 0, 3 and 4 are overwritten from the database
        /// row when the matching column is non-empty, so the array must hold at least five entries.
        /// </summary>
        public string[] WebPageKeyWords;
        public string[] pageWords;
        public SqlConnection Conn;
        public SqlCommand Lt_SqlCommand;
        public SqlDataReader sql数据读取Reader;

        protected publish_webtop Pager1;
        protected System.Web.UI.WebControls.Literal WebTitle;
        protected System.Web.UI.WebControls.Literal WebContent;

        ConnClass Conn_class = new ConnClass();
        SysClass System_object = new SysClass();
        protected System.Web.UI.WebControls.Literal WebCopyRight;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The lookup runs only on the first request, not on postbacks.
        if (!IsPostBack)
            {
                WebPageKeyWords = Conn_class.WebPageWords("map.aspx");
                WebCopyRight.Text = Conn_class.getWebCopyRight();
                string class_pagetitle = null;
                string class_keywords = null;
                string class_description = null;

                string class_content = null;
                string class_image = null;
                Conn = new SqlConnection(Conn_class.Return_Conn());
                Conn.Open();
                // The LIKE pattern matches any file_name containing "map". If several rows match,
                // only the first one returned is used, because Read is called once.
                Lt_SqlCommand = new SqlCommand("select * from Lt_website where file_name like '%map%'", Conn);
                sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
                if (sql数据读取Reader.Read())
                {
                    WebTitle.Text = sql数据读取Reader["class_name"].ToString().Trim();
                    class_pagetitle = sql数据读取Reader["page_title"].ToString().Trim();
                    if (class_pagetitle != "")
                    {
                        WebPageKeyWords[0] = class_pagetitle;

                    }
                    class_keywords = sql数据读取Reader["page_keywords"].ToString().Trim();
                    if (class_keywords != "")
                    {
                        WebPageKeyWords[3] = class_keywords;
                    }
                    class_description = sql数据读取Reader["page_description"].ToString().Trim();
                    if (class_description != "")
                    {
                        WebPageKeyWords[4] = class_description;
                    }

                    class_content = sql数据读取Reader["class_content"].ToString().Trim();
                    class_image = sql数据读取Reader["class_image1"].ToString().Trim();
                    // A non-empty class_image1 puts an image paragraph ahead of the content, with
                    // its source under /public/upload/. For example, "a.jpg" gives src
                    // "/public/upload/a.jpg" above the text.
                    if (class_image != "" && class_image != null)
                    {
                        class_content = "<p align=\"left\"><img src=\"/public/upload/" + class_image + "\" alt=\"\" border=\"0\" /></p>" + class_content;
                    }
                    WebContent.Text = class_content;
                }
                // If no row matched, WebTitle and WebContent are never assigned here. The reader
                // is closed before its command and connection.
                sql数据读取Reader.Close();
                Lt_SqlCommand.Dispose();
                Conn.Close();
                Conn = null;


            }
    
    }
    public string getPageAdv(string pageName)
    {
        return Conn_class.getPageAdv(pageName);
    }
}
