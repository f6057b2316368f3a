/*
 * Reads site settings, notices, links, adverts and user rows from SQL Server and turns them into
 * strings, fixed-size arrays or HTML fragments. The constructor loads one connection string into a
 * private field. Every database method opens its own SqlConnection from that field, runs its
 * query, and usually swallows exceptions, so callers see null or a partly filled result on
 * failure. Template helpers read files and cut text between markers of the form <!--<n--> and
 * <!--n>-->. The two menu builders combine ReadFile, GetsubString, GetPreString and GetEndString
 * with Lt_website rows. The pager methods build link lists from page numbers alone.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.IO;
/// <summary>
/// EntityClass 数据库连接名
/// </summary>
public class ConnClass
{
	/// <summary>
	/// Connection string set once in the constructor; each query method builds a fresh
	/// SqlConnection from it, so nothing is shared between calls except this text.
	/// </summary>
	private string Mssql_connect;
    public ConnClass()
	{
        // AppSettings returns null for a missing key, and ToString on it throws, so the object
        // cannot be constructed without the "Mssql_connect" setting.
        Mssql_connect = System.Configuration.ConfigurationManager.AppSettings["Mssql_connect"].ToString(); 
	}
    /// <summary>
    /// 返回链接字符串
    /// </summary>
    public string Return_Conn()
    {
        return Mssql_connect;
    }
    /// <summary>
    /// 网站关键字相关
    /// </summary>
    /// <returns></returns>
    public String[] WebPageKeyWords() 
    {
        // Only the first row is read; an empty table leaves all six slots null, while any
        // exception turns the whole result into null.
        String[] KW = new String[6];
        try 
        {   
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            SqlCommand mycom = new SqlCommand("select * from Lt_web_keywords",mycon);
            SqlDataReader myreader = mycom.ExecuteReader();
            if (myreader.Read())
            {
                // Columns are taken by position 1 through 6, skipping column 0, so the table's
                // physical column order decides which value lands in each slot; fewer than seven
                // columns throws and the method returns null.
                KW[0] = myreader[1].ToString().Trim();
                KW[1] = myreader[2].ToString().Trim();
                KW[2] = myreader[3].ToString().Trim();
                KW[3] = myreader[4].ToString().Trim();
                KW[4] = myreader[5].ToString().Trim();
                KW[5] = myreader[6].ToString().Trim();
            }

            myreader.Close();
            mycom.Dispose();
            mycon.Close();
           
        }
        catch (Exception) 
        { 
            KW = null;
        }
        return KW;
    }
    /// <summary>
    ///  网站关键字相关从关键字库中选取同上函数
    /// </summary>
    /// <param name="file_name"></param>
    /// <returns></returns>
    public String[] WebPageWords(string file_name) 
    {
        // Slots 0, 1, 2 and 5 all receive page_title, slot 3 the description and slot 4 the
        // keywords; a query that succeeds but matches no row leaves six nulls and does not fall
        // back.
        String[] KW = new String[6];
        try 
        {
            // The using block closes the first connection before the fallback opens another.
            using (SqlConnection mycon = new SqlConnection(Mssql_connect))
            {
                mycon.Open();
                SqlCommand mycom = new SqlCommand("select * from Lt_website where file_name=@file_name", mycon);
                // A null file_name is sent as the empty string, so it matches only rows whose
                // file_name is empty.
                mycom.Parameters.AddWithValue("@file_name", file_name ?? "");
                SqlDataReader myreader = mycom.ExecuteReader();
                if (myreader.Read())
                {
                    KW[0] = myreader["page_title"].ToString().Trim();
                    KW[1] = myreader["page_title"].ToString().Trim();
                    KW[2] = myreader["page_title"].ToString().Trim(); 
                    KW[3] = myreader["page_description"].ToString().Trim();
                    KW[4] = myreader["page_keywords"].ToString().Trim();
                    KW[5] = myreader["page_title"].ToString().Trim();
                }

                myreader.Close();
                mycom.Dispose();
           
                mycon.Close();
        
            }
        }
        catch (Exception) 
        {  
            // This fallback runs only when the lookup above throws, for example on a missing
            // column. It is not inside a try, so its own errors reach the caller. If the first
            // attempt threw after filling some slots and this table is empty, those earlier values
            // stay in the array.
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            SqlCommand mycom = new SqlCommand("select * from Lt_web_keywords", mycon);
            SqlDataReader myreader = mycom.ExecuteReader();
            if (myreader.Read())
            {
                KW[0] = myreader[1].ToString().Trim();
                KW[1] = myreader[2].ToString().Trim();
                KW[2] = myreader[3].ToString().Trim();
                KW[3] = myreader[4].ToString().Trim();
                KW[4] = myreader[5].ToString().Trim();
                KW[5] = myreader[6].ToString().Trim();
            }

            myreader.Close();
            mycom.Dispose();
            mycon.Close();
        }
        return KW; 
    }
    /// <summary>
    /// 根据SQL查询指定行，并输入成数组
    /// </summary>
    /// <param name="sql"></param>
    /// <param name="ArrayLength"></param>
    /// <returns></returns>
    public string[] Return_Array(string sql, int ArrayLength)
    {
        // ArrayLength fixes both the array size and how many leading columns are copied, for
        // example 3 copies columns 0, 1 and 2; asking for more columns than the query returns
        // throws and yields null.
        string[] myreturn = new string[ArrayLength];
        try
        {
            SqlConnection myconn = new SqlConnection(Mssql_connect);
            myconn.Open();
            SqlCommand mycomm = new SqlCommand(sql, myconn);
            SqlDataReader myreader = mycomm.ExecuteReader();
            if (myreader.Read())
            {
                for (int jj = 0; jj < ArrayLength; jj++)
                {
                    myreturn[jj] = myreader[jj].ToString().Trim();
                }
            }
            else
            {
                // With no row the result is null, unlike WebPageKeyWords, which returns an array
                // of nulls in that case.
                myreturn = null;
            }
            myreader.Close();
            mycomm.Dispose();
            myconn.Close();
            myconn = null;
        }
        catch (Exception)
        {
            myreturn = null;
        }
        return myreturn;
    }
    /// <summary>
    /// 运行存储过程得到返回值
    /// </summary>
    /// <param name="procudeName"></param>
    /// <param name="returnData"></param>
    /// <param name="sqlDbType"></param>
    /// <returns></returns>
    public string getProceduredValue(string procudeName, string returnData, SqlDbType sqlDbType)
    {
        // Stays null when anything fails, including a procedure that needs input parameters,
        // because only the single output parameter below is supplied.
        string myreturn = null;
        try
        {
            SqlConnection myconn = new SqlConnection(Mssql_connect);
            myconn.Open();
            SqlCommand mycomm = new SqlCommand(procudeName, myconn);
            mycomm.CommandType = CommandType.StoredProcedure;
            // returnData must be the parameter name exactly as the procedure declares it, prefix
            // included; sqlDbType must be compatible with the declared type.
            SqlParameter parameter = mycomm.Parameters.Add(returnData, sqlDbType);
            parameter.Direction = ParameterDirection.Output;
            mycomm.ExecuteNonQuery();
            // The output value is only available after ExecuteNonQuery has finished, so it is read
            // here rather than before execution.
            myreturn = parameter.Value.ToString();
            mycomm.Dispose();
            myconn.Close();
            myconn = null;
        }
        catch (Exception)
        {
        }
        return myreturn;
    }
    /// <summary>
    /// 返回记录集中是否有记录存在
    /// </summary>
    /// <param name="SQL">SQL语句</param>
    /// <returns>返回记录集中是否有记录</returns> 
    public bool IsEof(string SQL)
    {
        // The result means "no rows": true for an empty result set. Because the default is false
        // and errors are swallowed, a failing query reports the same as a query that returned
        // rows.
        bool myreturn = false;
        try
        {
            SqlConnection tempconn = new SqlConnection(Mssql_connect);
            tempconn.Open();
            SqlCommand tempcomm = new SqlCommand(SQL, tempconn);
            SqlDataReader tempreader = tempcomm.ExecuteReader();
            // HasRows tests for data without consuming a row, so no Read call is needed.
            if (tempreader.HasRows)
            {
                myreturn = false;
            }
            else
            {
                myreturn = true;
            }
            tempreader.Close();
            tempcomm.Dispose();
            tempconn.Close();
            tempconn = null;
        }
        catch (Exception)
        {
        }
        return myreturn;
    }
    /// <summary>
    /// 获得值
    /// </summary>
    /// <param name="SQL">SQL语句</param>
    /// <returns>返回该列的值</returns>
    public string getColum_value(string SQL)
    {
        // Returns column 0 of the first row, untrimmed, unlike the other readers. A database NULL
        // becomes the empty string through ToString, and no row or an error leaves null.
        string myreturn = null;
        try
        {
            SqlConnection tempconn = new SqlConnection(Mssql_connect);
            tempconn.Open();
            SqlCommand tempcomm = new SqlCommand(SQL, tempconn);
            SqlDataReader tempreader = tempcomm.ExecuteReader();
            if (tempreader.Read())
            {
                myreturn = tempreader[0].ToString();
            }
            tempconn.Close();
            tempconn = null;
        }
        catch (Exception)
        {
        }
        return myreturn;
    }
    /// <summary>
    /// 执行SQL语句
    /// </summary>
    /// <param name="SQL">SQL语句</param>
    /// <returns>返回是否执行成功</returns>
    public bool 执行sql语句(string SQL)
    {
        bool myreturn = false;
        // Opening the connection is outside the try, so an unreachable server or bad connection
        // string throws to the caller; only errors from executing the statement turn into a false
        // result.
        SqlConnection tempconn = new SqlConnection(Mssql_connect);
        tempconn.Open();
        SqlCommand tempcomm = new SqlCommand(SQL, tempconn);
        try
        {
            tempcomm.ExecuteNonQuery();
            tempcomm.Dispose();
            myreturn = true;
        }
        catch (Exception)
        {
            tempcomm.Dispose();
        }
        tempconn.Close();
        tempconn = null;
        return myreturn;
    }

    /// <summary>
    /// 获得指定模板的数量
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    public string[] getTemplate(string filePath, int item)
    {
        // Slot 0 receives the whole file with CRLF pairs removed, and slots 1 through item receive
        // marked block n; the array has item + 1 entries for that reason.
        string[] myTemplate = new string[item + 1];
        try
        {
            string filestr = null;
            //标签处定义
            if (filePath != null && filePath.Trim() != "")
            {
                try
                {
                    // Encoding.Default is the machine's ANSI code page on .NET Framework, so files
                    // saved in another encoding may decode differently.
                    StreamReader sr = new StreamReader(filePath, System.Text.Encoding.Default);
                    string text = sr.ReadToEnd();
                    sr.Close();
                    filestr = text.ToString();
                    myTemplate[0] = filestr;
                    myTemplate[0]=myTemplate[0].Replace("\r\n","");
                }
                catch
                {
                    // A missing or unreadable file is not an error for the caller: filestr stays
                    // null, the block loop is skipped and an array of nulls is returned.
                    filestr = null;
                }
            }
            //标签处定义

            if (filestr != null && filestr.Trim() != "")
            {
                string strstart = null;
                string strend = null;
                int startlength = 0;
                int endlength = 0;
                int startindex = 0;
                int endindex = 0;
                for (int i = 1; i <= item; i++)
                {
                    strstart = "<!--<" + i.ToString() + "-->";
                    strend = "<!--" + i.ToString() + ">-->";
                    startlength = strstart.Length;
                    endlength = strend.Length;
                    // Offsets are searched in filestr, which still contains CRLF pairs, not in the
                    // stripped copy in slot 0; only the first occurrence of each marker is used.
                    startindex = filestr.IndexOf(strstart);
                    endindex = filestr.IndexOf(strend);
                    if (startindex != -1 && endindex != -1)
                    {
                        // Length is endindex minus the position after the start marker. Example:
                        // for "<!--<1-->ab<!--1>-->", startlength is 9, startindex 0 and endindex
                        // 11, giving Substring(9, 2), which is "ab". An end marker placed before
                        // its start marker makes the length negative, Substring throws and the
                        // outer catch returns null.
                        myTemplate[i] = filestr.Substring(startindex + startlength, endindex - startlength - startindex);
                        myTemplate[i] = myTemplate[i].Replace("\r\n", "");
                    }
                }
            }
        }
        catch
        {
            // Any failure while slicing discards all blocks, including those already extracted,
            // and returns null.
            myTemplate = null;
        }
        return myTemplate;
    }
    /// <summary>
    /// 通用分页函数1
    /// </summary>
    public string BuildPager(int totalRecords, int PageCount, int currentPage, int pageSize,string url,string preStr,string nextStr)
    {   
        //之前和之后的页数
        int countForPage = 10;
        //起始页数默认为1
        int startPageIndex = 1;
        //结束页数默认为全部
        int endPageIndex = currentPage + countForPage;
        //总页数加1
        int totalPageCount = PageCount+1;
        //开始页数如果大于当前页数前后10页，开始页数相应换阶
        if(currentPage > countForPage)
            startPageIndex = currentPage - countForPage;
        //如果结束页数大于总页数，结束阶数等于总页数
        if(endPageIndex > totalPageCount)
            endPageIndex = totalPageCount - 1; 
        //构建页码HTML链接模板
        string pagerHtml = "<a href='" + url + "&page={1}'>{2}</a>&nbsp;&nbsp;";
        // Window example: with currentPage 15 and PageCount 20, the start page is 5 and the end
        // page is 25. Because 25 exceeds 21, the end page becomes 20, so the output is a link to
        // 14, pages 5 to 20 with 15 in red, then a link to 16. The clamp only applies when
        // currentPage + 10 is greater than PageCount + 1. totalRecords and pageSize do not enter
        // the calculation.
        System.Text.StringBuilder pageBuilder = new System.Text.StringBuilder("");
        //如果当前页数等于开始页数，不需要上一页链接
        if(currentPage != startPageIndex)
            pageBuilder.Append(string.Format(pagerHtml,url,currentPage-1,"[" + preStr + "]"));
        // The current page is written as red text instead of a link; every other page uses
        // pagerHtml, whose {1} is the page number and {2} the bracketed label, while argument {0}
        // is not referenced in the template.
        for(int i=startPageIndex; i<=endPageIndex; i++)
        {
            if(currentPage == i)
                pageBuilder.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;");
            else
                pageBuilder.Append(string.Format(pagerHtml,url,i,"[" + i + "]"));
        }
        //如果当前页数等于结束页数，不需要下一页链接
        if(currentPage != endPageIndex)
            pageBuilder.Append(string.Format(pagerHtml,url,currentPage+1,"[" + nextStr + "]"));
        // The previous link is omitted only for page 1, because for any current page above 10 the
        // start page is 10 lower and never equal. The next link is omitted only when the current
        // page is the last page shown.
        return pageBuilder.ToString();
    }
    /// <summary>
    /// 通用分页函数2
    /// </summary>
    public string BuildPagerHtml(int totalRecords, int PageCount, int 当前页数, int pageSize, string url, string preStr, string nextStr)
    {
        //之前和之后的页数
        int countForPage = 10;
        //起始页数默认为1
        int startPageIndex = 1;
        //结束页数默认为全部
        int endPageIndex = 当前页数 + countForPage;
        //总页数加1
        int totalPageCount = PageCount + 1;
        //开始页数如果大于当前页数前后10页，开始页数相应换阶
        if (当前页数 > countForPage)
            startPageIndex = 当前页数 - countForPage;
        //如果结束页数大于总页数，结束阶数等于总页数
        if (endPageIndex > totalPageCount)
            endPageIndex = totalPageCount - 1;
        //构建页码HTML链接模板
        string pagerHtml = "<a href='" + url + "_{1}.html'>{2}</a>&nbsp;&nbsp;";
        // Same window and clamping as BuildPager, but links point to static files named
        // url_n.html, for example url "list" and page 3 give "list_3.html".
        System.Text.StringBuilder pageBuilder = new System.Text.StringBuilder("");
        //如果当前页数等于开始页数，不需要上一页链接
        if (当前页数 != startPageIndex)
            pageBuilder.Append(string.Format(pagerHtml, url, 当前页数 - 1, "[" + preStr + "]"));
        // The current page is plain red text; each other page in the window becomes a bracketed
        // link.
        for (int i = startPageIndex; i <= endPageIndex; i++)
        {
            if (当前页数 == i)
                pageBuilder.Append("<font color=red>" + i + "</font>&nbsp;&nbsp;");
            else
                pageBuilder.Append(string.Format(pagerHtml, url, i, "[" + i + "]"));
        }
        //如果当前页数等于结束页数，不需要下一页链接
        if (当前页数 != endPageIndex)
            pageBuilder.Append(string.Format(pagerHtml, url, 当前页数 + 1, "[" + nextStr + "]"));
        // The result is an HTML fragment that ends with two non-breaking spaces after the last
        // entry.
        return pageBuilder.ToString();
    }
    /// <summary>
    /// 网站关键字链接
    /// </summary>
    /// <returns></returns>
    public string getWebKeyLink()
    {
        // Starts as null; string concatenation treats null as empty, so the first appended link
        // needs no special case.
        string mystr = null;
        try
        {
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            // Links come out in ascending keyorder; the keywords value is used as both the title
            // attribute and the link text.
            SqlCommand mycom = new SqlCommand("select * from Lt_keylinks order by keyorder asc", mycon);
            SqlDataReader myreader = mycom.ExecuteReader();
            while (myreader.Read())
            {
                mystr = mystr + "<a href=\"" + myreader["keylink"].ToString().Trim() +
                        "\" title=\"" + myreader["keywords"].ToString().Trim() + "\">" +
                        myreader["keywords"].ToString().Trim() + "</a>&nbsp;|&nbsp;";
            }
            myreader.Close();
            mycom.Dispose();
            mycon.Close();
            mycon = null;
            // Each link ends with "&nbsp;|&nbsp;" (13 chars), and removing the last 7 strips only
            // "|&nbsp;", so the string ends in "</a>&nbsp;". With no rows mystr is still null, and
            // the Length call throws into the catch, so the method returns null.
            if (mystr.Length > 8)
            {
                mystr = mystr.Substring(0, mystr.Length - 7);
            }
        }
        catch (Exception)
        { 
        }
        // If an exception occurs mid-loop, the catch is empty and the markup built so far is
        // returned without the trailing separator being trimmed.
        return mystr;
    }
    /// <summary>
    /// 返回网站版权
    /// </summary>
    /// <returns></returns>
    public string getWebCopyRight()
    {
        string myreturn = null;
        try
        {
            SqlConnection tempconn = new SqlConnection(Mssql_connect);
            tempconn.Open();
            SqlCommand tempcomm = new SqlCommand("select * from Lt_copyright", tempconn);
            SqlDataReader tempreader = tempcomm.ExecuteReader();
            // Every row overwrites the previous one, so the last row read wins; an empty table or
            // an error returns null.
            while (tempreader.Read())
            {
                myreturn = tempreader["copyright"].ToString().Trim();
            }
            tempreader.Close();
            tempcomm.Dispose();
            tempconn.Close();
            tempconn = null;
        }
        catch(Exception)
        { 
        }
        return myreturn;
    }
    /// <summary>
    /// 返回顶端的站内公告
    /// </summary>
    /// <returns></returns>
    public string getWebRNotice()
    {
        string myreturn = null;
        try
        {
            SqlConnection tempconn = new SqlConnection(Mssql_connect);
            tempconn.Open();
            SqlCommand tempcomm = new SqlCommand("select * from Lt_webrtopnotice", tempconn);
            SqlDataReader tempreader = tempcomm.ExecuteReader();
            // The last row wins as in getWebCopyRight; this reads the webnotice column of a
            // different table from getWebNotice.
            while (tempreader.Read())
            {
                myreturn = tempreader["webnotice"].ToString().Trim();
            }
            tempreader.Close();
            tempcomm.Dispose();
            tempconn.Close();
            tempconn = null;
        }
        catch(Exception)
        { 
        }
        return myreturn;
    }
    /// <summary>
    /// 返回网站的公告内容
    /// </summary>
    /// <returns></returns>
    public string getWebNotice()
    {
        string myreturn = null;
        try
        {
            SqlConnection tempconn = new SqlConnection(Mssql_connect);
            tempconn.Open();
            SqlCommand tempcomm = new SqlCommand("select * from Lt_webnotice", tempconn);
            SqlDataReader tempreader = tempcomm.ExecuteReader();
            // Same last-row-wins rule; null when the table is empty or the query fails.
            while (tempreader.Read())
            {
                myreturn = tempreader["webnotice"].ToString().Trim();
            }
            tempreader.Close();
            tempcomm.Dispose();
            tempconn.Close();
            tempconn = null;
        }
        catch (Exception)
        {
        }
        return myreturn;
    }
    /// <summary>
    /// 读取指定文件内容  
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public string ReadFile(string filePath)
    {
        try
        { 
            // Reads the whole file as one string; any error, including a null or missing path,
            // returns null, which the menu builders later trip over.
            StreamReader sr = new StreamReader(filePath, System.Text.Encoding.Default);
            string text = sr.ReadToEnd();
            sr.Close();
            return text;
        }
        catch(Exception)
        {
            return null;
        }
    }
    //获取某个字符前所有字符
    public string GetPreString(string str, string endstr)
    {
        string returnstr = null;
        try
        {
            // Returns the text before the first occurrence, for example "abc<x>def" with "<x>"
            // gives "abc". A missing marker makes IndexOf return -1, Substring(0, -1) throws and
            // the result is null; an empty marker returns "".
            returnstr = str.Substring(0, str.IndexOf(endstr));
            return returnstr;
        }
        catch
        { 
            return null;
        }
    }
    //获取某个字符之后的所有字符
    public string GetEndString(string str, string 开始字符)
    {
        string returnstr = null;
        try
        {
            // Returns everything after the first occurrence, for example "abc<x>def" with "<x>"
            // gives "def". A missing marker does not yield null: IndexOf gives -1, so for "abcdef"
            // and "xy" the call becomes Substring(1, 5), which is "bcdef". A null argument throws
            // and returns null.
            returnstr = str.Substring(str.IndexOf(开始字符) + 开始字符.Length, str.Length - str.IndexOf(开始字符) - 开始字符.Length);
            return returnstr;
        }
        catch 
        {
            return null;
        }
    }
    //获取某段字符串
    public string GetsubString(string str, string startstr, string endstr)
    {
        string returnstr = null;
        int startindex = 0;
        int endindex = 0;
        // There is no try here: a null str or marker throws to the caller, as does a negative
        // length from an end marker that appears before its start marker.
        int startlength = startstr.Length;
        int endlength = endstr.Length;
        // An empty marker returns null, as does a marker that is not found; only first occurrences
        // are used, with the same arithmetic as getTemplate.
        if (startlength > 0 && endlength > 0)
        {
            startindex = str.IndexOf(startstr);
            endindex = str.IndexOf(endstr);
            if (startindex != -1 && endindex != -1)
            {
                str = str.Substring(startindex + startlength, endindex - startlength - startindex);
                returnstr = str;
            }
        }
        return returnstr;
    }
    /// <summary>
    ///  网站的顶部菜单
    /// </summary>
    /// <returns></returns>
    public string[] getWebtopMenu()
    {
        // Slot 0 collects top-level items built from topmenu.html and slot 1 all child items built
        // from mainmenu.html.
        string[] returnarray = new string[2];
        //结果集0为顶部菜单结果集1为第二级菜单
        try
        {
            string result = null;//最终菜单
            string front = null;
            string behind = null;
            string moban = null;
            string moban_1 = null;
            string front_1 = null;
            string behind_1 = null;
            string modulestr = null;
            string modulestr_1 = null;
            // If either template file is missing, ReadFile returns null, and GetsubString then
            // throws on it, so the whole method returns null.
            moban = ReadFile(HttpContext.Current.Server.MapPath("~/template/topmenu.html"));
            // Block 1 is re-wrapped in its markers so the repeated item text keeps them; they are
            // stripped from the final strings below.
            moban_1 = "<!--<" + 1.ToString() + "-->" + GetsubString(moban, "<!--<" + 1.ToString() + "-->", "<!--" + 1.ToString() + ">-->") + "<!--" + 1.ToString() + ">-->";
            //一级菜单模板1
            front = GetPreString(moban, "<!--<" + 1.ToString() + "-->");
            behind = GetEndString(moban, "<!--" + 1.ToString() + ">-->");

            modulestr = ReadFile(HttpContext.Current.Server.MapPath("~/template/mainmenu.html"));
            modulestr_1 = "<!--<" + 1.ToString() + "-->" + GetsubString(modulestr, "<!--<" + 1.ToString() + "-->", "<!--" + 1.ToString() + ">-->") + "<!--" + 1.ToString() + ">-->";
            front_1 = GetPreString(modulestr, "<!--<" + 1.ToString() + "-->");
            behind_1 = GetEndString(modulestr, "<!--" + 1.ToString() + ">-->");
            //---------------------------------
            //---------HTML头部------------------ 
            //---------------------------------
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            // Ordering by parentid puts top-level rows first; child rows from every parent go into
            // one string in parentid, then class_order order, and are not grouped under their own
            // parent item.
            SqlCommand mycom = new SqlCommand("select * from Lt_website order by parentid asc,class_order ASC", mycon);
            SqlDataReader myreader = mycom.ExecuteReader();
            while (myreader.Read())
            {
                if (myreader["parentid"].ToString().Trim() == "0")
                {
                    result = moban_1;
                    // A file_name containing ".aspx" anywhere is linked directly; any other row
                    // links to web.aspx with its classid as the id.
                    if (StrIndexOf(myreader["file_name"].ToString().Trim(), ".aspx"))
                    {
                        result = result.Replace("$_item1", "<a href=\"" + myreader["file_name"].ToString().Trim() +
                                                "\" title=\"" + myreader["class_name"].ToString().Trim() + "\">" +
                                                myreader["class_name"].ToString().Trim() + "</a>");
                        returnarray[0] = returnarray[0] + result;
                    }
                    else
                    {
                        result = result.Replace("$_item1", "<a href=\"web.aspx?id=" + myreader["classid"].ToString().Trim() +
                                                "\" title=\"" + myreader["class_name"].ToString().Trim() + "\">" +
                                                myreader["class_name"].ToString().Trim() + "</a>");
                        returnarray[0] = returnarray[0] + result;
                    }
                }
                else
                {
                    result = modulestr_1;
                    if (StrIndexOf(myreader["file_name"].ToString().Trim(), ".aspx"))
                    {
                        result = result.Replace("$_item1", "<a href=\"" + myreader["file_name"].ToString().Trim() +
                                                "\" title=\"" + myreader["class_name"].ToString().Trim() + "\">" +
                                                myreader["class_name"].ToString().Trim() + "</a>");
                        returnarray[1] = returnarray[1] + result;
                    }
                    else
                    {
                        result = result.Replace("$_item1", "<a href=\"web.aspx?id=" + myreader["classid"].ToString().Trim() +
                                                "\" title=\"" + myreader["class_name"].ToString().Trim() + "\">" +
                                                myreader["class_name"].ToString().Trim() + "</a>");
                        returnarray[1] = returnarray[1] + result;
                    }
                }
            }

            //-----------------------------
            //-------HTML尾部--------------
            //-----------------------------
            myreader.Close();
            mycom.Dispose();
            mycon.Close();
            mycon = null;
            // A null slot, when no rows of that level exist, concatenates as empty, leaving just
            // the template's outer parts.
            returnarray[0] = front + returnarray[0] + behind;
            returnarray[1] = front_1 + returnarray[1] + behind_1;
            // Marker and CRLF removal comes last, after the items have been joined, so every copy
            // of block 1 loses its markers.
            returnarray[0] = returnarray[0].Replace("<!--<" + 1.ToString() + "-->", "");
            returnarray[0] = returnarray[0].Replace(  "<!--" + 1.ToString() + ">-->", "");
            returnarray[0] = returnarray[0].Replace("\r\n", "");
            returnarray[1] = returnarray[1].Replace("<!--<" + 1.ToString() + "-->", "");
            returnarray[1] = returnarray[1].Replace("<!--" + 1.ToString() + ">-->", "");
            returnarray[1] = returnarray[1].Replace("\r\n", "");
        }
        catch
        {
           returnarray = null;
        }
        return returnarray;
    }
    //不能使用文件名
    public string[] getWebtopMenuHtml()
    {
        // Same template handling as getWebtopMenu, but every item links straight to the file_name1
        // column, with no ".aspx" test and no web.aspx fallback.
        string[] returnarray = new string[2];
        //结果集0为顶部菜单结果集1为第二级菜单
        try
        {
            string result = null;//最终菜单
            string front = null;
            string behind = null;
            string moban = null;
            string moban_1 = null;
            string front_1 = null;
            string behind_1 = null;
            string modulestr = null;
            string modulestr_1 = null;
            moban = ReadFile(HttpContext.Current.Server.MapPath("~/template/topmenu.html"));
            moban_1 = "<!--<" + 1.ToString() + "-->" + GetsubString(moban, "<!--<" + 1.ToString() + "-->", "<!--" + 1.ToString() + ">-->") + "<!--" + 1.ToString() + ">-->";
            //一级菜单模板1
            front = GetPreString(moban, "<!--<" + 1.ToString() + "-->");
            behind = GetEndString(moban, "<!--" + 1.ToString() + ">-->");

            modulestr = ReadFile(HttpContext.Current.Server.MapPath("~/template/mainmenu.html"));
            modulestr_1 = "<!--<" + 1.ToString() + "-->" + GetsubString(modulestr, "<!--<" + 1.ToString() + "-->", "<!--" + 1.ToString() + ">-->") + "<!--" + 1.ToString() + ">-->";
            front_1 = GetPreString(modulestr, "<!--<" + 1.ToString() + "-->");
            behind_1 = GetEndString(modulestr, "<!--" + 1.ToString() + ">-->");
            //---------------------------------
            //---------HTML头部------------------ 
            //---------------------------------
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            SqlCommand mycom = new SqlCommand("select * from Lt_website order by parentid asc,class_order ASC", mycon);
            SqlDataReader myreader = mycom.ExecuteReader();
            while (myreader.Read())
            {
                // parentid "0" selects the top menu block, as in getWebtopMenu.
                if (myreader["parentid"].ToString().Trim() == "0")//同样取用Teamplate模版文件
                {
                    result = moban_1;
                    result = result.Replace("$_item1", "<a href=\"" + myreader["file_name1"].ToString().Trim() +
                                            "\" title=\"" + myreader["class_name"].ToString().Trim() + "\">" +
                                            myreader["class_name"].ToString().Trim() + "</a>");
                    returnarray[0] = returnarray[0] + result;
                }
                else
                {
                    result = modulestr_1;
                    result = result.Replace("$_item1", "<a href=\"" + myreader["file_name1"].ToString().Trim() +
                                            "\" title=\"" + myreader["class_name"].ToString().Trim() + "\">" +
                                            myreader["class_name"].ToString().Trim() + "</a>");
                    returnarray[1] = returnarray[1] + result;
                }
            }
            //-----------------------------
            //-------HTML尾部--------------
            //-----------------------------
            myreader.Close();
            mycom.Dispose();
            mycon.Close();
            mycon = null;
            // The outer template parts wrap the items, then markers and CRLF pairs are stripped,
            // in the same order as in getWebtopMenu.
            returnarray[0] = front + returnarray[0] + behind;
            returnarray[1] = front_1 + returnarray[1] + behind_1;
            returnarray[0] = returnarray[0].Replace("<!--<" + 1.ToString() + "-->", "");
            returnarray[0] = returnarray[0].Replace("<!--" + 1.ToString() + ">-->", "");
            returnarray[0] = returnarray[0].Replace("\r\n", "");
            returnarray[1] = returnarray[1].Replace("<!--<" + 1.ToString() + "-->", "");
            returnarray[1] = returnarray[1].Replace("<!--" + 1.ToString() + ">-->", "");
            returnarray[1] = returnarray[1].Replace("\r\n", "");
        }
        catch
        {
            returnarray = null;
        }
        return returnarray;
    }
    /// <summary>
    /// 返回flash 
    /// </summary>
    /// <returns></returns>
    public string ShowFlash(string filepath, int width, int height)
    {
        // Builds an object element with a nested embed element; filepath, width and height appear
        // in both, and the lines end with a lone carriage return rather than CRLF.
        string Flash_ = null;
        Flash_ = Flash_ +
                 "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,29,0\" width=\"" + width + "\" height=\"" + height + "\">\r";
        Flash_ = Flash_ +
                 "<param name=\"movie\" value=\"" + filepath + "\" />\r";
        Flash_ = Flash_ +
                 "<param name=\"quality\" value=\"high\" />\r";
        Flash_ = Flash_ +
                 "<embed src=\"" + filepath + "\" quality=\"high\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" type=\"application/x-shockwave-flash\" width=\"" + width + "\" height=\"" + height + "\"></embed></object>\r";
        return Flash_;
    }
    /// <summary>
    /// 查找查找 cstr 指定的字符串在当前 string 对象中的第一个匹配项的索引。
    /// </summary>
    /// <param name="str">查找的主字符串</param>
    /// <param name="cstr">用于匹配的字符串</param>
    /// <returns></returns>
    public bool StrIndexOf(string str, string cstr)
    {
        try
        {
            // Any match counts, including one at position 0, and an empty cstr always matches; a
            // null str throws and falls into the catch, giving false.
            if (str.IndexOf(cstr) >= 0)//大于0表示匹配到了
            {
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 获取广告位
    /// </summary>
    /// <param name="pageName"></param>
    /// <returns></returns>
    public string getPageAdv(string pageName)
    {
        // Adverts are a fixed 910 by 85; a file whose name contains ".swf" is rendered through
        // ShowFlash, and anything else as a linked image.
        string mystr = null;
        try
        {
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            SqlCommand mycom = new SqlCommand("select * from Lt_page_advs where adv_page=@adv_page", mycon);
            mycom.Parameters.AddWithValue("@adv_page", pageName ?? "");
            SqlDataReader myreader = mycom.ExecuteReader();
            if (myreader.Read())
            {
                if (StrIndexOf(myreader["adv_file"].ToString().Trim(), ".swf"))
                {

                    mystr = ShowFlash(myreader["adv_file"].ToString().Trim(), 910, 85);
                }
                else
                {
                    mystr = "<a href=\"" + myreader["adv_link"].ToString().Trim() +
                            "\" target=\"_blank\"><img src=\"" + myreader["adv_file"].ToString().Trim() +
                            "\" width=\"910\" height=\"85\" border=\"0\" alt=\"" + myreader["adv_words"].ToString().Trim() + "\" /></a>";
                }
            }
            else
            {
                // When no row matches the page, the row with the lowest advid is used instead. It
                // is read over a second connection while the first reader is still open.
                SqlConnection mycon1 = new SqlConnection(Mssql_connect);
                mycon1.Open();
                SqlCommand mycom1 = new SqlCommand("select top 1 * from Lt_page_advs order by advid asc", mycon1);
                SqlDataReader myreader1 = mycom1.ExecuteReader();
                if (myreader1.Read())
                { 
                    if (StrIndexOf(myreader1["adv_file"].ToString().Trim(), ".swf"))
                    {
                        mystr = ShowFlash(myreader1["adv_file"].ToString().Trim(), 910, 85);
                    }
                    else
                    {
                        mystr = "<a href=\"" + myreader1["adv_link"].ToString().Trim() +
                                "\" target=\"_blank\"><img src=\"" + myreader1["adv_file"].ToString().Trim() +
                                "\" width=\"910\" height=\"85\" border=\"0\" alt=\"" + myreader1["adv_words"].ToString().Trim() + "\" /></a>";
                    }
                }
                myreader1.Close();
                mycom1.Dispose();
                mycon1.Close();
                mycon1 = null;
            }
            myreader.Close();
            mycom.Dispose();
            mycon.Close();
            mycon = null;
        }
        catch (Exception)
        { 
        }
        // Null when both lookups find nothing or an error occurs.
        return mystr;
    }
    /// <summary>
    /// 获取所有的广告
    /// </summary>
    /// <returns></returns>
    public string getAdv(string adv_page) 
    {
        string mystr = null;
        try
        {
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            SqlCommand mycom = new SqlCommand();
            mycom.Connection = mycon;
            // adv_page is a comma-separated list; null becomes one empty value. Each entry is
            // trimmed, a leading N before a quoted value is dropped, surrounding single quotes are
            // removed and doubled quotes are undoubled. For example, "home, N'it''s'" yields the
            // parameters home and it's.
            string[] pages = (adv_page ?? "").Split(',');
            string pageParams = "";
            for (int i = 0; i < pages.Length; i++)
            {
                string pageValue = pages[i].Trim();
                if (pageValue.Length >= 3 && (pageValue[0] == 'N' || pageValue[0] == 'n') && pageValue[1] == '\'' && pageValue.EndsWith("'"))
                {
                    pageValue = pageValue.Substring(1);
                }
                if (pageValue.Length >= 2 && pageValue.StartsWith("'") && pageValue.EndsWith("'"))
                {
                    pageValue = pageValue.Substring(1, pageValue.Length - 2).Replace("''", "'");
                }
                string paramName = "@adv_page" + i.ToString();
                // Parameter names run @adv_page0, @adv_page1 and so on, so the IN list has one
                // parameter per entry.
                pageParams = pageParams + (i > 0 ? "," : "") + paramName;
                mycom.Parameters.AddWithValue(paramName, pageValue);
            }
            mycom.CommandText = "select * from Lt_site_advs where adv_page in(" + pageParams + ")";
            SqlDataReader myreader = mycom.ExecuteReader();
            while (myreader.Read())
            {
                // A non-empty adv_code is inserted verbatim and takes priority over the file-based
                // rendering below.
                if (myreader["adv_code"].ToString().Trim() != "" && myreader["adv_code"].ToString().Trim() != null)
                {
                    mystr = mystr + myreader["adv_code"].ToString().Trim();
                }
                else if (StrIndexOf(myreader["adv_file"].ToString().Trim(), ".swf"))
                {
                    // Width and height go through Convert.ToInt32; a non-numeric value throws, and
                    // the empty catch then returns only the adverts appended before that row.
                    mystr = mystr + ShowFlash(myreader["adv_file"].ToString().Trim(), Convert.ToInt32(myreader["adv_width"].ToString().Trim()), Convert.ToInt32(myreader["adv_height"].ToString().Trim()));
                }
                else
                {
                    // Image adverts use their stored width and height, unlike getPageAdv's fixed
                    // size.
                    mystr = mystr + "<a href=\"" + myreader["adv_link"].ToString().Trim() +
                            "\" target=\"_blank\"><img src=\"" + myreader["adv_file"].ToString().Trim() +
                            "\" width=\"" + myreader["adv_width"].ToString().Trim() + "\" height=\"" + myreader["adv_height"].ToString().Trim() + "\" border=\"0\" alt=\"" + myreader["adv_words"].ToString().Trim() + "\" /></a>";
                }
            }
            myreader.Close();
            mycom.Dispose();
            mycon.Close();
            mycon = null;
        }
        catch (Exception)
        { 
        }
        return mystr;
    }
    /// <summary>
    /// 得到会员的信息
    /// </summary>
    /// <returns></returns>
    public string[] getUserArray(string userid)
    {
        // Slots hold userid, name, telephone, email, the user_qq column and the user_http column,
        // in that order. No matching row leaves six nulls, and an error returns null.
        String[] USER = new String[6];
        try
        {
            SqlConnection mycon = new SqlConnection(Mssql_connect);
            mycon.Open();
            SqlCommand mycom = new SqlCommand("select * from Lt_user_center where userid=@userid", mycon);
            // A null userid is sent as a database NULL rather than the empty string, unlike the
            // other lookups, which substitute "".
            mycom.Parameters.AddWithValue("@userid", (object)userid ?? DBNull.Value);
            SqlDataReader myreader = mycom.ExecuteReader();
            if (myreader.Read())
            {
                USER[0] = myreader["userid"].ToString().Trim();
                USER[1] = myreader["user_name"].ToString().Trim();
                USER[2] = myreader["user_telephone"].ToString().Trim();
                USER[3] = myreader["user_email"].ToString().Trim();
                USER[4] = myreader["user_qq"].ToString().Trim();
                USER[5] = myreader["user_http"].ToString().Trim();
            }

            myreader.Close();
            mycom.Dispose();
            mycon.Close();
        }
        catch
        {
            USER = null;
        }
        return USER;
    }
    /// <summary>
    /// 产品版权
    /// </summary>
    /// <returns></returns>
    public string Authour()
    {
        // Returns a constant HTML attribution string and touches neither the database nor any
        // state.
        return "Powered by <a href=\"http://www.sitebuilder.example\" title=\"http://www.sitebuilder.example;QQ:00000000;Email:info@sitebuilder.example.\"><font color=\"#0000FF\"><strong><u>WEBCMS</u></strong></font></a> Ver3.0";
    }
}
