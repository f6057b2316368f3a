/*
 * Adds a downloadable source entry from an admin page. Page_Load checks the admin session and
 * loads the page text. On first load it fills the category list (each top-level class followed by
 * its children), the language and OS checkbox lists, and stores an image id in HiddenField1.
 * Button1_Click runs the text inputs through 我要替换字符串内容 and joins the checked ids. It then saves
 * the first upload as the preview image and the second as the download, optionally swaps in an ftp
 * path, inserts into Lt_source_data and sets confirmid on the matching Lt_upload_image row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class admin_source_upload : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label ShowLabel;
    protected HiddenField Hiddenid;
    protected HiddenField HiddenField1;
    protected DropDownList classid;
    protected TextBox source_title;
    protected CheckBoxList tech_lang;
    protected CheckBoxList operation_os;
    protected TextBox page_title;
    protected TextBox page_keywords;
    protected TextBox page_description;
    protected TextBox source_url;
    protected TextBox source_from;
    protected HtmlInputHidden Lt_content;
    protected FileUpload FileUpload1;
    protected CheckBox CheckBox1;
    protected TextBox ftppath;
    protected FileUpload FileUpload2;
    protected Button Button1;
    protected Label Copy_right_html;
    protected HtmlForm form1;

    public string[] pageWords;
    public SqlConnection Conn;
    public SqlConnection Conn_;
    public SqlCommand Lt_SqlCommand;
    public SqlCommand Lt_SqlCommand_;
    public SqlDataReader sql数据读取Reader;
    public SqlDataReader sql数据读取Reader_;
    public string imageid;

    private ConnClass Conn_class = new ConnClass();
    private SysClass System_object = new SysClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!checkedUlogin())
        {
            // Response.Redirect(string) ends the response, so unauthenticated requests stop here.
            Response.Redirect("login.aspx");
        }
        // Allows up to 18000 seconds (five hours) per request.
        Server.ScriptTimeout = 18000;
        pageWords = System_object.PageWords(22, "source_upload.aspx", Server.MapPath("~/admin/xml/source_upload.xml"));
        if (pageWords == null)
        {
            Response.Redirect("message.aspx?err=pagecfg");
        }
        if (!this.Page.IsPostBack)
        {
            // categories with their sub categories
            classid.Items.Clear();
            // The first entry has value "0" and shows pageWords[13].
            classid.Items.Add(new ListItem(pageWords[13], "0"));
            Conn = new SqlConnection(Conn_class.Return_Conn());
            Conn.Open();
            Lt_SqlCommand = new SqlCommand("select * from Lt_source_class where classid<>0 and parentid=0 order by class_order asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            if (sql数据读取Reader.HasRows)
            {
                while (sql数据读取Reader.Read())
                {
                    classid.Items.Add(new ListItem(sql数据读取Reader["class_name"].ToString().Trim(), sql数据读取Reader["classid"].ToString().Trim()));
                    // A second connection is opened per parent because Conn still has a reader
                    // open, and a connection allows only one open reader unless multiple active
                    // result sets are enabled.
                    Conn_ = new SqlConnection(Conn_class.Return_Conn());
                    Conn_.Open();
                    Lt_SqlCommand_ = new SqlCommand("select * from Lt_source_class where classid<>0 and parentid=" + sql数据读取Reader["classid"].ToString().Trim() + " order by class_order asc", Conn_);
                    sql数据读取Reader_ = Lt_SqlCommand_.ExecuteReader();
                    while (sql数据读取Reader_.Read())
                    {
                        // Children follow their parent directly and are marked with a "-" prefix,
                        // so the list reads parent, its children, next parent.
                        classid.Items.Add(new ListItem("-" + sql数据读取Reader_["class_name"].ToString().Trim(), sql数据读取Reader_["classid"].ToString().Trim()));
                    }
                    sql数据读取Reader_.Close();
                    Lt_SqlCommand_.Dispose();
                    Conn_.Close();
                    Conn_ = null;
                }
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            // languages
            tech_lang.Items.Clear();
            // Conn is reused for the following queries; the previous reader must be closed first,
            // as done just above.
            Lt_SqlCommand = new SqlCommand("select * from Lt_code_class order by product_typeorder asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                tech_lang.Items.Add(new ListItem(sql数据读取Reader["product_type"].ToString().Trim(), sql数据读取Reader["ptypeid"].ToString().Trim()));
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();

            // operating systems
            operation_os.Items.Clear();
            Lt_SqlCommand = new SqlCommand("select * from Lt_operation_class order by system_typeorder asc", Conn);
            sql数据读取Reader = Lt_SqlCommand.ExecuteReader();
            while (sql数据读取Reader.Read())
            {
                operation_os.Items.Add(new ListItem(sql数据读取Reader["system_type"].ToString().Trim(), sql数据读取Reader["systemid"].ToString().Trim()));
            }
            sql数据读取Reader.Close();
            Lt_SqlCommand.Dispose();
            Conn.Close();
            Conn = null;

            // The id is kept in HiddenField1 so it survives to Button1_Click, which parses it back
            // before using it.
            imageid = Conn_class.getProceduredValue("max_imageID", "@getID", SqlDbType.BigInt);
            HiddenField1.Value = imageid;
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        string classValue = System_object.Check_Integer(classid.Text);
        string title = System_object.我要替换字符串内容(source_title.Text);
        string pageTitle = System_object.我要替换字符串内容(page_title.Text);
        string keywords = System_object.我要替换字符串内容(page_keywords.Text);
        string description = System_object.我要替换字符串内容(page_description.Text);
        string sourceUrl = System_object.我要替换字符串内容(source_url.Text);
        string sourceFrom = System_object.我要替换字符串内容(source_from.Text);
        // Content passes through 我要替换字符串内容 and is then HTML-encoded, so markup is stored encoded.
        string content = HttpContext.Current.Server.HtmlEncode(System_object.我要替换字符串内容(Lt_content.Value));

        // Joins the checked values with commas. For example, checked 2 and 5 give "2,5,", trimmed
        // to "2,5"; if nothing is checked the value is "0".
        string techLang = null;
        foreach (ListItem item in tech_lang.Items)
        {
            if (item.Selected)
            {
                techLang = techLang + item.Value + ",";
            }
        }
        if (techLang != null)
        {
            techLang = techLang.Substring(0, techLang.Length - 1);
        }
        else
        {
            techLang = "0";
        }

        // Same joining rule as techLang, with "0" when no OS is checked.
        string operationOs = null;
        foreach (ListItem item in operation_os.Items)
        {
            if (item.Selected)
            {
                operationOs = operationOs + item.Value + ",";
            }
        }
        if (operationOs != null)
        {
            operationOs = operationOs.Substring(0, operationOs.Length - 1);
        }
        else
        {
            operationOs = "0";
        }

        string imagePath = "";
        string filePath = "";
        string imageName = "";
        string fileName = "";
        // Upload limit in bytes; files at 10,000,000 bytes or more are skipped without a message.
        int maxFileSize = 10000000;
        // The current second modulo 10 picks the folder; for example, second 42 gives
        // "/source/folder2/".
        string folderDigit = (DateTime.Now.Second % 10).ToString();
        string saveFolder = "/source/folder" + folderDigit + "/";
        HttpFileCollection files = HttpContext.Current.Request.Files;

        // first file is the preview image, second the download
        try
        {
            // Only indexes 0 and 1 are handled; any further file inputs are ignored.
            for (int index = 0; index < files.Count; index++)
            {
                HttpPostedFile postedFile = files[index];
                string savedName = Path.GetFileName(postedFile.FileName);
                int fileSize = postedFile.ContentLength;
                string extension = Path.GetExtension(savedName).ToLower();
                string stamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                stamp = stamp.Replace(":", "");
                stamp = stamp.Replace("-", "");
                stamp = stamp.Replace(" ", "");
                if (index == 0 && fileSize < maxFileSize)
                {
                    if (extension == ".gif" || extension == ".jpg")
                    {
                        // The "0" and "1" suffixes keep the preview and the download apart when
                        // both share one timestamp.
                        savedName = stamp + "0" + extension;
                        if (savedName.Trim().IndexOf(".") != -1)
                        {
                            imageName = savedName;
                        }
                        postedFile.SaveAs(HttpContext.Current.Request.MapPath(saveFolder) + savedName);
                    }
                }
                if (index == 1 && fileSize < maxFileSize)
                {
                    // The download slot accepts a wider extension set than the preview slot.
                    if (extension == ".zip" || extension == ".jpg" || extension == ".gif" || extension == ".rar" || extension == ".doc" || extension == ".xls" || extension == ".swf")
                    {
                        savedName = stamp + "1" + extension;
                        if (savedName.Trim().IndexOf(".") != -1)
                        {
                            fileName = savedName;
                        }
                        postedFile.SaveAs(HttpContext.Current.Request.MapPath(saveFolder) + savedName);
                    }
                }
            }
        }
        catch (Exception)
        {
            // A failed save shows the pageWords[14] alert but does not stop the method; the insert
            // below still runs.
            Response.Write("<script type='text/javascript'>alert('" + pageWords[14] + "  ');</script>");
        }

        // Without a saved preview, the entry points to the default source_demo.gif icon.
        if (imageName.Trim().IndexOf(".") != -1)
        {
            imagePath = saveFolder + imageName;
        }
        else
        {
            imagePath = "/source/ico/source_demo.gif";
        }
        // Without a saved download, filePath stays "".
        if (fileName.Trim().IndexOf(".") != -1)
        {
            filePath = saveFolder + fileName;
        }
        // When checked, the uploaded download is deleted and the ftppath text is stored in its
        // place.
        if (CheckBox1.Checked)
        {
            System_object.DeleteFile(Server.MapPath("~/") + filePath);
            filePath = System_object.我要替换字符串内容(ftppath.Text);
        }

        long parsedImageId;
        // The hidden value comes back from the client; if it is not numeric, nothing is written
        // and the failure message is shown.
        if (!long.TryParse(HiddenField1.Value, out parsedImageId))
        {
            ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[16] + "</font>";
            return;
        }
        imageid = parsedImageId.ToString();

        string insertSql = "insert into Lt_source_data(classid,source_title,tech_lang,operation_os,page_title,page_keywords,page_description,";
        insertSql += "source_url,source_from,source_content,source_image1,source_image2,imageid)";
        // Values are written as quoted literals; imageid is left unquoted because TryParse has
        // made it numeric.
        insertSql = insertSql + " values('" + classValue + "','" + title + "','" + techLang + "','" + operationOs + "','"
            + pageTitle + "','" + keywords + "','" + description + "',";
        insertSql = insertSql + "'" + sourceUrl + "','" + sourceFrom + "','" + content + "','" + imagePath + "','" + filePath + "'," + imageid + ")";

        string confirmSql = "update Lt_upload_image set confirmid=1 where imageid=" + imageid;
        // The && runs the confirm update only after the insert succeeds; the success message is
        // pageWords[15] and any failure shows pageWords[16].
        if (Conn_class.执行sql语句(insertSql) && Conn_class.执行sql语句(confirmSql))
        {
            System_object.执行sql语句(confirmSql);
            ShowLabel.Text = "<font color=\"#0000ff\">" + pageWords[15] + "</font>";
            return;
        }
        ShowLabel.Text = "<font color=\"#ff0000\">" + pageWords[16] + "</font>";
    }

    protected bool checkedUlogin()
    {
        // Convert.ToString(null) yields "", so a missing session entry counts as not logged in.
        string loginId = Convert.ToString(Session["Adm_LantLoginID"]);
        return !string.IsNullOrEmpty(loginId);
    }
}
