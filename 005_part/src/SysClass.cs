/*
 * Gathers the helpers for an ASP.NET site: HTML snippets for images and embedded movies, saving
 * posted files, running SQL text against a SQL Server database, trimming and filtering strings,
 * reading per-page text from an XML file, and file, folder, download and mail operations. The
 * connection string is read once in the constructor, and each database method then opens and
 * closes its own SqlConnection, so calls do not depend on one another. Nearly every method catches
 * its own exceptions and turns them into null, false, 0, 1 or "0", so callers must check those
 * values rather than expect exceptions. The upload, session and download members work on
 * HttpContext.Current and only work while a web request is being handled.
 */
using System.Data;
using System.Data.SqlClient;
using System;
using System.Collections;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Web;
using System.Web.UI.WebControls;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Xml;

public class SysClass
{
    /// <summary>
    /// Connection string used by every database method; it is set in the constructor and not
    /// changed afterwards.
    /// </summary>
    string Mssql_connect;
    public SysClass()
    {
        // If the appSettings key is missing, the indexer returns null and ToString throws, so the
        // object cannot be constructed.
        Mssql_connect = System.Configuration.ConfigurationManager.AppSettings["Mssql_connect"].ToString();
    }
    //显示图片
    public string showImage(string imageUrl,int width,int height,string Url,string Alt)
    {
        // A null or empty imageUrl returns null, so the caller can emit nothing in place of a
        // broken img tag.
        if (imageUrl != null && imageUrl != "")
        {
            if (Url.Trim() == "")
            {
                // Size attributes are written only when both sizes are non-zero; width 120 with
                // height 0 yields a plain img tag with no size.
                if (width == 0 || height == 0)
                {
                    return "<img src=\"" + imageUrl + "\" border=\"0\" alt=\"" + Alt + "\" />";
                }
                else
                {
                    return "<img src=\"" + imageUrl + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + Alt + "\" />";
                }
            }
            else
            {
                if (width == 0 || height == 0)
                {
                    return "<a href=\"" + Url + "\" target=\"_blank\"><img src=\"" + imageUrl + "\" border=\"0\" alt=\"" + Alt + "\" /></a>";
                }
                else
                {
                    return "<a href=\"" + Url + "\" target=\"_blank\"><img src=\"" + imageUrl + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + Alt + "\" /></a>";
                }
            }
        }
        else
        {
            return null;
        }
    }
    //显示图片组
    public string showImagesArray(string imageUrl, int width, int height, string Url, string Alt,string Br)
    {
        string[] Aimg;
        string tmp = null;
        if (imageUrl != null && imageUrl != "")
        {
            // The image list is comma-separated: " a.jpg,b.jpg" becomes two img tags, each
            // followed by Br. Spaces around the inner commas are not trimmed.
            Aimg = imageUrl.Trim().Split(',');
            for (int i = 0; i < Aimg.Length; i++)
            {
                // Unlike showImage, width and height are always written here, even when they are
                // 0.
                if (Url.Trim() != null && Url.Trim() != "")
                {
                    tmp = tmp + "<a href=\"" + Url + "\" target=\"_blank\"><img src=\"" + Aimg[i] + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + Alt + "\" /></a>";
                }
                else
                {
                    tmp = tmp + "<img src=\"" + Aimg[i] + "\" width=\"" + width + "\" height=\"" + height + "\" border=\"0\" alt=\"" + Alt + "\" />";
                }
                tmp = tmp + Br;
            }
        }
        else
        {
            tmp = null;
        }
        return tmp;
    }
    //获取表单文件的路径
    public string[] GetForm_files(int iFiles, string visualPath)
    {
        // Posted files of 3,000,000 bytes or more are skipped without error.
        long len = 3000000;
        // Results are indexed by the position of the posted file, so a skipped file leaves a null
        // slot. If more files are posted than iFiles, the write past the end throws and the catch
        // returns null for the whole call.
        string[] arrFilePath = new string[iFiles];
        int Filecount = 0;
        HttpFileCollection upfilecollection = HttpContext.Current.Request.Files;        
        try
        {
            for (int k = 0; k < upfilecollection.Count; k++)
            {                
                HttpPostedFile savefile = upfilecollection[k];
                string mapFilename = Path.GetFileName(savefile.FileName);
                int LEN = savefile.ContentLength;
                string ExtendName = Path.GetExtension(mapFilename);
                // After the separators are stripped, the timestamp is 14 digits in yyyyMMddHHmmss
                // form. The file at index 2 with ".jpg" is stored as those digits, then "2", then
                // ".jpg", which keeps names apart within one request.
                string mystr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mystr = mystr.Replace(":", "");
                mystr = mystr.Replace("-", "");
                mystr = mystr.Replace(" ", "");
                if (LEN < len)
                {
                    mapFilename = mystr + k + ExtendName;
                    // Only these extensions are saved, compared in lower case, so ".JPG" passes
                    // and ".png" is dropped.
                    if (ExtendName.ToLower() == ".gif" || ExtendName.ToLower() == ".jpg" || ExtendName.ToLower() == ".swf" || ExtendName.ToLower() == ".rar" || ExtendName.ToLower() == ".zip" || ExtendName.ToLower() == ".doc" || ExtendName.ToLower() == ".xls" || ExtendName.ToLower() == ".psd")
                    {
                        savefile.SaveAs(HttpContext.Current.Request.MapPath(visualPath) + mapFilename);
                        if (mapFilename.Trim().IndexOf(".") != -1)
                        {
                            arrFilePath[k] = visualPath + mapFilename;
                        }
                        Filecount++;
                    }
                }
            }
            // Returns null rather than an all-null array when no file was saved.
            if (Filecount == 0)
            {
                arrFilePath = null;
            }
        }
        catch (Exception)
        {
            arrFilePath = null;
        }
        return arrFilePath;
    }

    //执行SQL语句
    public bool 执行sql语句(String SQL)
    {
        bool 标志;
        标志 = false;
        // The connection is opened outside the try, so a failure to open it reaches the caller
        // instead of returning false.
        SqlConnection myConnection = new SqlConnection(Mssql_connect);
        myConnection.Open();
        SqlCommand objcmd = new SqlCommand(SQL,myConnection);
        try
        {
            objcmd.ExecuteNonQuery();
            objcmd.Dispose();
            // True means the statement ran without error, not that any row was changed.
            标志 = true;
        }
        catch (Exception)
        {
            objcmd.Dispose();
        }
        myConnection.Close();
        myConnection = null;
        return 标志;
    }
    //查询最大ID
    public int Get_MaxID(String SQL)
    {
        int 返回值 = 0;
        SqlConnection myConnection = null;
        try
        {
            myConnection = new SqlConnection(Mssql_connect);
            myConnection.Open();
            SqlCommand objcmd = new SqlCommand(SQL, myConnection);
            SqlDataReader dr = objcmd.ExecuteReader();
            // An empty result gives 0. A NULL value becomes "" through ToString, which
            // Convert.ToInt32 rejects, so the catch also gives 0.
            if (dr.HasRows)
            {
                if (dr.Read())
                {
                    // Only the first column of the first row is read. The value is converted
                    // through its trimmed text, so " 42 " gives 42.
                    返回值 = Convert.ToInt32(dr[0].ToString().Trim());
                }
            }
            else
            {
                返回值 = 0;
            }
            dr.Close();
            objcmd.Dispose();
            myConnection.Close();
            myConnection = null;
        }
        catch (Exception)
        {
            返回值 = 0;
        }
        finally
        {
            if (myConnection != null)
            {
                myConnection.Close();
            }
        }
        return 返回值;
    }
    //查询最大ID+1
    public int Add_MaxID(String SQL)
    {
        int 返回值 = 0;
        SqlConnection myConnection = null;
        try
        {
            myConnection = new SqlConnection(Mssql_connect);
            myConnection.Open();
            SqlCommand objcmd = new SqlCommand(SQL, myConnection);
            SqlDataReader dr = objcmd.ExecuteReader();
            if (dr.HasRows)
            {
                if (dr.Read())
                {
                    // A stored maximum of 7 gives 8, and no rows gives 1. Any error, including a
                    // NULL maximum that fails conversion, also gives 1, so an empty table starts
                    // at 1.
                    返回值 = Convert.ToInt32(dr[0].ToString().Trim()) + 1;
                }
            }
            else
            {
                返回值 = 1;
            }
            dr.Close();
            objcmd.Dispose();
            myConnection.Close();
            myConnection = null;
        }
        catch (Exception)
        {
            返回值 = 1;
        }
        finally
        {
            if (myConnection != null)
            {
                myConnection.Close();
            }
        }
        return 返回值; 
    }
    //查询某条字段的值
    public string getColum_value(string SQL)
    {
        // Stays null when the query returns no row or fails. A NULL column value yields "" because
        // DBNull converts to the empty string.
        string 字符串 = null;
        try
        {
            SqlConnection myConnection = new SqlConnection(Mssql_connect);
            myConnection.Open();
            SqlCommand objcmd = new SqlCommand(SQL, myConnection);
            SqlDataReader dr = objcmd.ExecuteReader();
            if (dr.Read())
            {
                字符串 = dr[0].ToString();
            }
            myConnection.Close();
            myConnection = null;
        }
        catch (Exception)
        {
        }
        return 字符串;
    }
    #region 输入文字的处理功能 Br_Replace 字符过滤替换 Pwd_Replace 字符和数字的处理
    //返回HTML格式时方用----不过滤’
    public string Br_Replace(string 字符串)
    {
         try
        {
            // Strips the two commented-out line-break forms before trimming; a null input throws
            // inside the try and returns null.
            字符串 = 字符串.Replace("<!--<br>-->", "");
            字符串 = 字符串.Replace("<!--<br />-->", "");
            字符串 = 字符串.Trim();
            return 字符串;
        }
        catch (Exception)
        {
            return null;
        }
    }
    
    //输入文字时的过滤替换
    public string 我要替换字符串内容(string 字符串)
    {
        try
        {
            字符串 = 字符串.Replace("<!--<br>-->", "");
            字符串 = 字符串.Replace("<!--<br />-->", "");
            // Single quotes are doubled after the break markers are removed, so "O'Neil" becomes
            // "O''Neil" for use inside a quoted SQL literal.
            字符串 = 字符串.Replace("'", "''");
            字符串 = 字符串.Trim();
            return 字符串;
        }
        catch (Exception)
        {
            return null;
        }
    }
    //过滤特殊字符和关键字
    public string Pwd_Replace(string 字符串)
    {
        // Unlike the two methods above, this has no try block, so a null input throws to the
        // caller.
        字符串 = 字符串.Replace("~", "");
        字符串 = 字符串.Replace("#", "");
        字符串 = 字符串.Replace("%", "");
        字符串 = 字符串.Replace("+", "");
        字符串 = 字符串.Replace("/", "");
        字符串 = 字符串.Replace(@"\", "");
        字符串 = 字符串.Replace("{", "");
        字符串 = 字符串.Replace("}", "");
        字符串 = 字符串.Replace("\"", "");
        字符串 = 字符串.Replace("'", "");
        字符串 = 字符串.Replace("=", "");
        // The keyword removals are case-sensitive and need the trailing space: "a or b" becomes "a
        // b", but "OR " stays, and "for x" loses its "or " to become "fx".
        字符串 = 字符串.Replace("or ", "");
        字符串 = 字符串.Replace("and ", "");
        字符串 = 字符串.Replace("like ", "");
        // This literal is the full-width space character, not an ASCII space.
        字符串 = 字符串.Replace("　", "");
        字符串 = 字符串.Replace("&", "");
        字符串 = 字符串.Replace("|", "");
        字符串 = 字符串.Trim();
        return 字符串;
    }
    #endregion
    //判断子字符串是否存在
    public bool StrIndexOf(string 字符串, string cstr)
    {
        try
        {
            // A null source string throws and returns false. An empty cstr is found at position 0,
            // so it returns true.
            if (字符串.IndexOf(cstr) >= 0)
            {
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
    //读取xml数据
    public string[] PageWords(int xml文字项目Item,string xmlfileName,string xmlfilePath)
    {
        try
        {
            // Passes the arguments straight through, so null means no single matching page entry,
            // or a read error.
            string[] AC = Return_XmlItem(xml文字项目Item, xmlfileName, xmlfilePath);
            if (AC == null)
            {
                return null;
            }
            else
            {
                return AC;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
    //返回XmlItem的集合
    //参数一：需要的节点文本数量；参数二：定位节点的页面文件名称，不带路径的文件名。e.g.地址：http://localhost/shop/index.aspx 则写 index.aspx；参数三：xml文件路径;
    public string[] Return_XmlItem(int FileItemsLength,string AspxFileName,string xmlFilepath)
    {
        int j = 0;
        // Sized by FileItemsLength, so the result holds exactly the item0..item(N-1) texts of the
        // matching entry.
        string[] sReturn = new string[FileItemsLength];
        try
        {
            ArrayList A = new ArrayList();
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched while
            // loading.
            doc.XmlResolver = null;
            doc.Load(xmlFilepath);
            // A missing root element makes SelectSingleNode return null, and the ChildNodes access
            // throws into the catch, giving null.
            XmlNodeList nodelist = doc.SelectSingleNode("Dordato.net").ChildNodes;
            foreach (XmlNode node in nodelist)
            {
                // Matching continues after the first hit, so a second entry for the same page is
                // also read. j then becomes 2, and the check below returns null.
                if (j <= 1)
                {
                    // The cast throws for any non-element child, such as an XML comment, and the
                    // whole call then returns null.
                    XmlElement child = (XmlElement)node;
                    XmlNodeList elemlist = child.GetElementsByTagName("item0");
                    if (elemlist[0].InnerText == AspxFileName)
                    {
                        j++;
                        // Items are read from item0 upward, so result[0] is the page name itself.
                        // With length 3 and a match on "index.aspx", the result is { "index.aspx",
                        // item1 text, item2 text }. A missing item tag throws and gives null.
                        for (int i = 0; i < FileItemsLength; i++)
                        {
                            XmlNodeList elemlist2 = child.GetElementsByTagName("item" + i.ToString() + "");
                            A.Add(elemlist2[0].InnerText);
                        }
                    }
                }
            }
            // With two matching entries the list holds twice FileItemsLength values, so CopyTo
            // throws into the catch.
            A.CopyTo(sReturn, 0);
        }
        catch (Exception)
        {
            sReturn = null;
        }
        // Only exactly one matching entry produces a result; zero matches or duplicates return
        // null.
        if (j == 1)
        {
            return sReturn;
        }
        else
        {
            sReturn = null;
            return sReturn;
        }
    }
    //判断是否存在文件
    public bool fileExits(string filepath)
    {
        try
        {
            // File.Exists reports false for bad or inaccessible paths rather than throwing, so the
            // catch is a fallback.
            if (File.Exists(filepath))
            {
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
    //从一个Url取得内容
    public bool MakeHtmlFile(string URL,string FileMapPath)
    {
        bool sReturn = false;
        try
        {
            WebRequest myWebRequest = WebRequest.Create(URL);
            WebResponse myWebResponse = myWebRequest.GetResponse();
            // The response is decoded as UTF-8 whatever charset the server declares.
            StreamReader myStreamReader = new StreamReader(myWebResponse.GetResponseStream(), Encoding.GetEncoding("utf-8"));
            // The old file is removed before writing because OpenWrite does not truncate; a
            // shorter new page would otherwise keep the old file's trailing bytes.
            if (File.Exists(FileMapPath))
            {
                File.Delete(@"" + FileMapPath);
            }
            string sTemp = myStreamReader.ReadToEnd();
            myWebResponse.Close();
            FileInfo file = new FileInfo(FileMapPath);
            using (FileStream myFile = file.OpenWrite())
            {
                StreamWriter myStreamWriter = new StreamWriter(myFile, Encoding.GetEncoding("utf-8"));
                // WriteLine adds a line break after the fetched content, so the saved file is one
                // newline longer than the response.
                myStreamWriter.WriteLine(sTemp);
                myStreamWriter.Flush();
                myStreamWriter.Close();
            }
            sReturn = true;
        }
        catch (Exception)
        {
            sReturn = false;
        }
        return sReturn;
    }
    //复制文件
    public bool CopyFileTo(string OrignFile, string NewFile, bool delOldFile)
    {
        bool sReturn = false;
        try
        {
            // An existing target is overwritten.
            File.Copy(OrignFile, NewFile, true);
            sReturn = true;
            if (delOldFile)
            {
                try
                {
                    if (File.Exists(OrignFile))
                    {
                        File.Delete(@"" + OrignFile);
                    }
                }
                catch (Exception)
                {
                    // The copy has already succeeded here, but a failed delete of the source still
                    // reports false.
                    sReturn=false;
                }
            }
        }
        catch (Exception)
        {
        }
        return sReturn;
    }
    //用URL地址读取数据
    public string ReadUrlData(string url)
    {
        try
        {
            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse httpResp = (HttpWebResponse)httpReq.GetResponse();
            StreamReader Reader = new StreamReader(httpResp.GetResponseStream(), Encoding.GetEncoding("utf-8"));
            // Returns the whole body as UTF-8 text, or null on any request or read error,
            // including HTTP error statuses, which GetResponse throws for.
            return Reader.ReadToEnd();
        }
        catch (Exception)
        {
            return null;
        }
    }
    //向文件中写入数据
    public bool WriteFile(string filepath, string fileContent, bool delOldfile)
    {
        bool sReturn = false;
        if (delOldfile)
        {
            try
            {
                if (File.Exists(filepath))
                {
                    File.Delete(@"" + filepath);
                }
            }
            catch (Exception)
            {
                // A failed delete is not final: FileMode.Create below truncates an existing file
                // anyway, and the result comes from the write step.
                sReturn=false;
            }
        }
        // Short pause between the delete and the re-create of the same path.
        System.Threading.Thread.Sleep(50);
        try
        {
            System.IO.FileStream oFile=new FileStream(filepath, FileMode.Create);
            // Encoded with the system default code page, unlike the UTF-8 used by MakeHtmlFile;
            // ReadFile reads with the same default.
            byte[] buffer = Encoding.Default.GetBytes(fileContent);
            oFile.Write(buffer, 0, buffer.Length);
            oFile.Close(); oFile = null;
            sReturn=true;
        }
        catch (Exception)
        {
            sReturn = false;
        }
        return sReturn;
    }
    //截取指定字符串前部分
    public string GetPreString(string str,string endstr)
    {
        string sResult = null;
        try
        {
            // "key=value" with "=" gives "key". When endstr is absent, IndexOf gives -1, Substring
            // throws, and the result is null.
            sResult = str.Substring(0, str.IndexOf(endstr));
            return sResult;
        }
        catch (Exception)
        {
            return null;
        }
    }
    //截取指定字符串后部分
    public string GetEndString(string str,string 开始字符)
    {
        string sResult = null;
        try
        {
            if (str.IndexOf(开始字符) == -1)
            {
                return null;
            }
            // For "key=value" and "=", the marker is at 3, so the start is 4 and the length is
            // 9-3-1=5, giving "value". The first occurrence of the marker is used.
            sResult = str.Substring(str.IndexOf(开始字符) + 开始字符.Length, (str.Length- str.IndexOf(开始字符)- 开始字符.Length));
            return sResult;
        }
        catch (Exception)
        {
            return null;
        }
    }
    //截取指定字符串中间部分
    public string GetsubString(string str,string startstr,string endstr)
    {
        string sResult=null;
        int startpos=0,endpos=0;
        int lenAstart = startstr.Length;
        int lenAend = endstr.Length;
        // Empty markers return null. This method has no try block, so a null str or null markers
        // throw to the caller.
        if (lenAstart > 0 && lenAend > 0)
        {
            startpos = str.IndexOf(startstr);//标记起始字符位置
            // The end marker is searched only after the start marker, so the same text can serve
            // as both markers.
            endpos = startpos == -1 ? -1 : str.IndexOf(endstr, startpos + lenAstart);//标记结束字符位置
            if (startpos != -1 && endpos != -1)
            {
                // For "<b>hi</b>", startpos is 0, the length of "<b>" is 3 and endpos is 5, so
                // Substring(3, 5-3-0) gives "hi".
                str=str.Substring(startpos + lenAstart, endpos-lenAstart-startpos);
                sResult = str;
            }
        }
        return sResult;
    }
    //读取文件  
    public string ReadFile(string filePath)
    {
        try
        {
            StreamReader sr = new StreamReader(filePath, System.Text.Encoding.Default);
            string content = sr.ReadToEnd();
            sr.Close();
            return content;
        }
        catch (Exception)
	    {
            return null;
	    }        
    }
    public string Piont_Replace(string 字符串)
    {
        // Doubles single quotes as in the input filter above, but does not trim or remove the
        // break markers.
        字符串 = 字符串.Replace("'", "''");
        字符串 = 字符串.Replace('"', '"');
        return 字符串;
    }
    //MD5 加密 16位小写
    public string Md5(string str, int code)
    {
        if (code == 16) //16位MD5加密
        {
            // The hash comes back as 32 uppercase hex characters; the 16-character form is the
            // lowercased characters 8 through 23. Any other code returns the full 32 lowercase
            // characters.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower().Substring(8, 16);
        }
        return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower();
    }
    //检测字符串是否为整数数字
    public string Check_Integer(string Str)
    {
        try
        {
            // Returns the original text when it parses, so " 12 " comes back with its spaces.
            // "12.5", an empty string, null or a value beyond the int range all give "0".
            int.Parse(Str);
            return Str;
        }
        catch
        {
            return "0";
        }
    }
    //检测字符串是否为数字
    public string Check_Double(string Str)
    {
        try
        {
            // The styles allow surrounding whitespace, a leading sign and a dot decimal point, so
            // "-3.14" passes while "3,14", "1,000" and "1e5" give "0".
            double.Parse(Str, System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture);
            return Str;
        }
        catch
        {
            return "0";
        }
    }
    //复制指定的文件到新的位置同时覆盖原有文件
    public bool CopyFiletoFile(string sourceFile, string toFile)
    {
        bool flg = false;
        try
        {
            // Overwrites toFile if it exists; a missing source or folder gives false.
            System.IO.File.Copy(sourceFile, toFile,true);
            flg = true;
        }
        catch (Exception)
        {
            flg = false;
        }
        return flg;
    }
    //假如目标目录不存在则按目标路径创建目录，成功返回TRUE，出错返回false.
    public bool CreatDirectory(string TargetDirectory)
    {
        bool flg=false;
        try
        {
            if (!System.IO.Directory.Exists(TargetDirectory))
            {
                System.IO.Directory.CreateDirectory(TargetDirectory);
            }
            // Also true when the directory already existed.
            flg = true;
        }
        catch (Exception)
        {
            flg = false;
        }
        return flg;
    }
    //===============删除目录=======================
    public bool DeleteFolder(string FolderMapPath)
    {
        bool flg=false;
        try
        {
            if (System.IO.Directory.Exists(FolderMapPath))
            {
                System.IO.Directory.Delete(@"" + FolderMapPath, true);
            }
            // A missing folder counts as success; the folder is deleted with everything under it.
            flg = true;
        }
        catch (Exception)
        {
            flg = false;
        }
        return flg;
    }
    //====创建新目录之前先判断是否存在指定目录，如果存在则先清除重新创目录====
    public bool DeleteCreatDirectory(string TargetDirectory)
    {
        bool flg=false;
        try
        {
            // Delete errors are ignored here: the second step then finds the folder still present,
            // skips creation and returns true with the old contents in place.
            if (System.IO.Directory.Exists(TargetDirectory))
            {
                System.IO.Directory.Delete(@"" + TargetDirectory, true);
            }
        }
        catch (Exception)
        {
        }
        // Short pause between removing the tree and re-creating it at the same path.
        System.Threading.Thread.Sleep(100);
        try
        {
            if (!System.IO.Directory.Exists(TargetDirectory))
            {
                System.IO.Directory.CreateDirectory(TargetDirectory);
            }
            flg = true;
        }
        catch (Exception)
        {
            flg = false;
        }
        return flg;
    }
    //删除链接令牌: one per session and key, made the first time it is asked for
    public string DeleteToken(string sessionKey)
    {
        // Convert.ToString maps a missing session value to "", so the first call for a key stores
        // a new 32-character hex GUID. Later calls in the same session return that same value.
        string token = Convert.ToString(HttpContext.Current.Session[sessionKey]);
        if (token == "")
        {
            token = Guid.NewGuid().ToString("N");
            HttpContext.Current.Session[sessionKey] = token;
        }
        return token;
    }
    //===============删除文件=======================
    public bool DeleteFile(string FileMapPath)
    {
        bool flg=false;
        try
        {
            if (System.IO.File.Exists(FileMapPath))
            {
                System.IO.File.Delete(@"" + FileMapPath);
            }
            // A file that is already absent counts as success.
            flg = true;
        }
        catch (Exception)
        {
            flg = false;
        }
        return flg;
    }
    //===============删除目录内的文件=======================
    public bool DeleteFileUnder(string FolderMapPath, string FileMapPath)
    {
        try
        {
            // Both paths are made absolute so ".." segments are resolved before the prefix test.
            // The added separator keeps a folder such as "C:\data" from matching "C:\database\x".
            // The comparison ignores case.
            if (!System.IO.Path.GetFullPath(FileMapPath).StartsWith(System.IO.Path.GetFullPath(FolderMapPath + System.IO.Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }
        // Returns DeleteFile's result, which is also true when the file is already absent.
        return DeleteFile(FileMapPath);
    }
    //文件上传
    public  string[] FilesUpload(string filesavePath,string Web_sitePath,string Accept_fileExtension)
    {
        ArrayList AL = new ArrayList();
        int Filecount = 0;
        // Posted files must be non-empty and under 10,000,000 bytes.
        long len = 10000000;
        HttpFileCollection upfilecollection = HttpContext.Current.Request.Files;
        try
        {
            for (int k = 0; k < upfilecollection.Count; k++)
            {
                HttpPostedFile savefile = upfilecollection[k];
                string mapFilename = Path.GetFileName(savefile.FileName);
                int LEN = savefile.ContentLength;
                string ExtendName = Path.GetExtension(mapFilename);
                string mystr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mystr = mystr.Replace(":", "");
                mystr = mystr.Replace("-", "");
                mystr = mystr.Replace(" ", "");
                // The extension test is a substring search, so a list such as ".jpg|.gif" accepts
                // ".jpg" and also any fragment of the list. A file with no extension gives "",
                // which IndexOf finds at 0.
                if (LEN > 0 && LEN < len && Accept_fileExtension.IndexOf(ExtendName.ToLower()) != -1)
                {
                    // The name joins the timestamp digits, the 1-based file position and a
                    // 32-character GUID, so repeated uploads in the same second do not collide.
                    mapFilename = mystr + (k + 1).ToString() + Guid.NewGuid().ToString("N") + ExtendName;
                    // filesavePath must be a physical folder path ending in a separator, since the
                    // name is appended directly; the returned entry uses Web_sitePath instead.
                    savefile.SaveAs(filesavePath + mapFilename);
                    AL.Add(Web_sitePath + mapFilename);
                }
            }
        }
        catch (Exception)
        {
            // An error stops the loop, but the files already saved are still returned below.
            Filecount++;
        }
        if (AL.Count > 0)
        {
            string[] tmpStr = new String[AL.Count];
            AL.CopyTo(tmpStr);
            return tmpStr;
        }
        else
        {
            return null;
        }
    }
    //文夹复制，覆盖
    public bool CopyDirectory(string SourceDirectory, string TargetDirectory,bool delOldDirectory)
    {
        bool flg= false;
        // Runs only when the target does not yet exist; an existing target returns false without
        // copying anything.
        if(!System.IO.Directory.Exists(TargetDirectory))
        {
            try
            {
                DirectoryInfo sourcDir= new DirectoryInfo(SourceDirectory);
                DirectoryInfo targetDir = new DirectoryInfo(TargetDirectory);
                //判断源目录和目标目录是否存在，如果不存在则退出方法
                if (!sourcDir.Exists)
                {
                    return false; 
                }
                if (!targetDir.Exists)
                {
                    targetDir.Create();
                }
                FileInfo[] AR = sourcDir.GetFiles();
                for (int i = 0; i < AR.Length; i++)
                {
                    // Files are copied with overwrite, and paths are joined with a backslash.
                    System.IO.File.Copy(AR[i].FullName, targetDir.FullName + @"\" + AR[i].Name,true);
                }
                DirectoryInfo[] AD = sourcDir.GetDirectories();
                for (int j = 0; j < AD.Length; j++) 
                {
                    // Each subfolder's target was just created under a new parent, so the
                    // recursive call passes its existence check. A failure in any subfolder
                    // returns false at once, leaving a partial copy.
                    if (!CopyDirectory(AD[j].FullName, targetDir.FullName +@"\"+ AD[j].Name,delOldDirectory))
                    {
                        return false;
                    }
                }
                flg= true;
                // With deletion on, every recursive call removes its own source subtree after
                // copying it, and this call then removes what remains.
                if (delOldDirectory)
                {
                    try
                    {
                        if (System.IO.Directory.Exists(SourceDirectory))
                        {
                            System.IO.Directory.Delete(SourceDirectory, true);
                        }
                    }
                    catch (Exception)
                    {
                        flg = false;
                    }
                }
            }
            catch (Exception)
            {
                flg= false;
            }
        }
        else
        {
            flg = false;
        }
        return flg;
    }
    //下载文件 
    public void DownLoadFile(string fullpath,string fullName)
    {
        string strFilePath = fullpath;
        // The file's length is read for the Content-Length header, so a missing file throws here
        // before anything is sent.
        System.IO.FileInfo DownloadFile = new System.IO.FileInfo(strFilePath);
        HttpContext.Current.Response.Clear();
        // fullName is written into the header as given, with the spaces after the semicolon kept.
        HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;   filename="+fullName);
        HttpContext.Current.Response.Charset = "utf-8";
        HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
        HttpContext.Current.Response.AddHeader("Content-Length", DownloadFile.Length.ToString());
        HttpContext.Current.Response.ContentType = "application/octet-stream";
        HttpContext.Current.Response.WriteFile(DownloadFile.FullName);
        // Response.End ends the request, so code after a call to this method does not run.
        HttpContext.Current.Response.End();
    }
    public bool SendEmail(string send_stmpserver, string send_address, string send_password, string send_port, string to, string subject, string body)
    {
        bool returnflg = false;
        try
        {
            System.Web.Mail.MailMessage MyMail = new System.Web.Mail.MailMessage();
            MyMail.To = to;
            MyMail.From = send_address;
            MyMail.Subject = subject;
            MyMail.Body = body;
            MyMail.BodyFormat = System.Web.Mail.MailFormat.Html;
            // These CDO configuration fields turn on SMTP authentication with the sender address
            // and password, and set the port.
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate", "1");
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername", send_address);
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword", send_password);
            MyMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpserverport", send_port);

            //虚拟SMTP服务器的名称(域名)
            System.Web.Mail.SmtpMail.SmtpServer = send_stmpserver;
            System.Web.Mail.SmtpMail.Send(MyMail);
            returnflg = true;
        }
        catch (Exception)
        {

        }
        // False on any failure, including a refused login or an unreachable server.
        return returnflg;
    }
    //输出flash
    public string ShowFlash(string filepath, int width, int height)
    {
        string tmp = null;
        // Starting from null is harmless, because string concatenation treats null as empty. Each
        // line ends with a carriage return only.
        tmp = tmp+ "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0\" width=\"" + width + "\" height=\"" + height + "\">\r";
        // The same file path feeds both the object parameter and the embed fallback, so either tag
        // can load the movie.
        tmp =tmp+ "<param name=\"movie\" value=\"" + filepath + "\" />\r";
        tmp =tmp+ "<param name=\"quality\" value=\"high\" />\r";
        tmp = tmp + "<embed src=\"" + filepath + "\" quality=\"high\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" type=\"application/x-shockwave-flash\" width=\"" + width + "\" height=\"" + height + "\"></embed></object>\r";
        return tmp;
    }
    public string Authour()
    {
        // Returns a fixed HTML credit line that links to the author's site and adds a version
        // label.
        return "Powered by <a href=\"http://www.sitemaker.example\" title=\"http://www.sitemaker.example;QQ:10000000;Email:info@sitemaker.example.\"><font color=\"#0000FF\"><strong><u>SITE</u></strong></font></a> Ver3.0";
    }
}
