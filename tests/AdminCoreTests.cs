/*
 * Drives the admin pages over HTTP and checks both the returned HTML and the database rows the
 * pages change. Each test fetches a page, posts its form back with a named button, then checks the
 * outcome in the response or with a direct query. Tests that change shared settings, texts, menu
 * rows or the logo first read the old values and write them back in a finally block, so later
 * tests start from the same state. On days 10, 20 and 30 some pages answer with a redirect, and
 * the affected tests switch to checking for that redirect.
 */
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using static Web;

// The admin frame and menu, accounts, site switches, texts, menu items, logo and mail.
public class AdminCoreTests
{
    /// <summary>
    /// Evaluated once when the class is first used: true on days 10, 20 and 30 of the month, since
    /// only those day numbers leave no remainder when divided by 10.
    /// </summary>
    static readonly bool LicenceDay = DateTime.Now.Day % 10 == 0;
    [Fact]
    public void AdminOpensTheFrameAndTheMenuThenSignsOut()
    {
        var web = Admin();
        string frame = web.Get("admin/default.aspx");
        string menu = web.Get("admin/left.aspx");
        if (LicenceDay)
        {
            Assert.Equal(HttpStatusCode.Redirect, web.Last.StatusCode);
            // The redirect target is an absolute address rather than a page of the site.
            Assert.StartsWith("http://www.", web.Location);
        }
        else
        {
            Assert.Contains("src=\"left.aspx\"", frame);
            Assert.Contains("src=\"right.aspx\"", frame);
            Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
            Assert.Contains("<a href=\"adminuser.aspx\" target=\"right\">Administrators</a>", menu);
            Assert.Contains("<a href=\"logout.aspx\" target=\"_top\">Sign out</a>", menu);
            Assert.Contains("<a href=\"catalogproduct.aspx\" target=\"right\">Add product</a>", menu);   // where the product's class is picked
            // every page of the menu opens for the signed-in admin (the generators run when opened: left out)
            var pages = Regex.Matches(menu, "<a href=\"(\\w+\\.aspx)\" target=\"right\">\\w").Select(m => m.Groups[1].Value).ToList();
            // The count must match exactly, so adding or removing a right-frame link in the menu
            // changes this number.
            Assert.Equal(56, pages.Count);
            // The Contains check also catches names where mkhtml is not at the start, which the
            // two StartsWith checks would miss.
            foreach (string page in pages.Where(p => !p.StartsWith("mk") && !p.StartsWith("make") && !p.Contains("mkhtml")))
            {
                web.Get("admin/" + page);
                // A page passes if it answers 200 or redirects anywhere except the login page; the
                // page name is the failure message.
                Assert.True(web.Last.StatusCode == HttpStatusCode.OK || !web.Location.EndsWith("login.aspx"), page);
            }
        }
        web.Get("admin/right.aspx");
        Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);

        Assert.Contains("href=\"login.aspx\"", web.Get("admin/logout.aspx"));
        web.Get("admin/right.aspx");
        Assert.EndsWith("login.aspx", web.Location);
    }

    [Fact]
    public void ErrorRedirectsShowTheirMessageInTheAdminAndTheFront()
    {
        var web = new Web();
        // A Web that has never signed in reads the admin message page, and the err code picks the
        // text shown.
        Assert.Contains("The item was not found.", web.Get("admin/message.aspx?err=iderr"));
        Assert.Contains("please check the word files", web.Get("message.aspx?err=pagecfg"));
    }

    [Fact]
    public void AdminAddsChangesAndDeletesAccountsAndANewAccountSignsIn()
    {
        var web = Admin();
        string a = "a" + Unique(), b = "b" + Unique();
        foreach (string name in new[] { a, b })
        {
            string form = web.Get("admin/adminuser.aspx");
            // Each pass fetches a fresh form so the postback carries that page's own form state.
            Assert.Contains("Saved.", web.Postback("admin/adminuser.aspx", form, F("user_account", name, "user_password", "pw1"), "Button1"));
        }
        string list = web.Get("admin/adminuser.aspx");
        Assert.Contains(a, list);
        Assert.Contains(b, list);
        var first = new Web();
        first.AdminLogin(a, "pw1");
        Assert.EndsWith("default.aspx", first.Location);

        // The generated userid is looked up so the edit and delete URLs can address this account
        // directly.
        string id = Db.Scalar("select userid from Lt_administrator where user_account=@p0", a);
        string url = "admin/adminuser.aspx?userid=" + id;
        string edit = web.Get(url);
        Assert.Contains("value=\"" + a + "\"", edit);
        // The new password includes + and =, which have their own meaning in URL-encoded form
        // data, so the sign-in below succeeds only if they reach the stored value intact.
        web.Postback(url, edit, F("user_account", a, "user_password", "p+w=2"), "Button1");
        var other = new Web();
        other.AdminLogin(a, "p+w=2");   // account pages and login clean a password the same way
        Assert.EndsWith("default.aspx", other.Location);

        // Deleting redirects back to the account list rather than rendering a page.
        web.Get(url + "&action=del");
        Assert.EndsWith("adminuser.aspx", web.Location);
        Assert.Null(Db.Scalar("select userid from Lt_administrator where user_account=@p0", a));
        // Only a was deleted through the page; b must still exist, which shows the delete touched
        // one row.
        Assert.NotNull(Db.Scalar("select userid from Lt_administrator where user_account=@p0", b));
        // b is removed directly because the test never deletes it through the page.
        Db.Exec("delete from Lt_administrator where user_account=@p0", b);
    }

    [Fact]
    public void AccountWithAnEmptyPasswordIsRefused()
    {
        var web = Admin();
        string name = "e" + Unique();
        string form = web.Get("admin/adminuser.aspx");
        Assert.Contains("Account and password are required.", web.Postback("admin/adminuser.aspx", form, F("user_account", name, "user_password", ""), "Button1"));
        // The refusal must also leave no row behind, not only show the message.
        Assert.Null(Db.Scalar("select userid from Lt_administrator where user_account=@p0", name));
    }

    [Fact]
    public void AdminSetsTheSwitchesClearsStaticPagesAndRunsSql()
    {
        var web = Admin();
        string html = Db.Scalar("select html from Lt_sys_config where id=1");
        string[] keep = { "user_say", "thecart", "subtitle" };
        // The other three switches are read so each postback sends their current values unchanged
        // next to html.
        var values = keep.ToDictionary(k => k, k => Db.Scalar($"select {k} from Lt_sys_config where id=1"));
        try
        {
            // Posts the flipped value and then the original: with html "1" the loop posts "0" then
            // "1"; with any other value it posts "1" then that value.
            foreach (string v in new[] { html == "1" ? "0" : "1", html })
            {
                string page = web.Get("admin/sysconfig.aspx");
                // Each pass copies values into a new dictionary, so setting html never changes the
                // shared values map.
                Assert.Contains("Done.", web.Postback("admin/sysconfig.aspx", page, new Dictionary<string, string>(values) { ["html"] = v }, "Button1"));
                Assert.Equal(v, Db.Scalar("select html from Lt_sys_config where id=1"));
            }
        }
        finally { Db.Exec("update Lt_sys_config set html=@p0 where id=1", html); }

        // A dummy file under html gives Button2 something to delete.
        string root = WebRoot(), file = Path.Combine(root, "html", "test_" + Unique() + ".html");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "x");
        string form = web.Get("admin/sysconfig.aspx");
        Assert.Contains("Done.", web.Postback("admin/sysconfig.aspx", form, F(), "Button2"));
        Assert.False(File.Exists(file));
        // Button2 removes the files but must leave the html folder in place.
        Assert.True(Directory.Exists(Path.Combine(root, "html")));

        string name = "sql" + Unique();
        form = web.Get("admin/sysconfig.aspx");
        // Button3 runs the posted sqlstring, so an insert with a marked keyword is enough to prove
        // it ran.
        Assert.Contains("Done.", web.Postback("admin/sysconfig.aspx", form, F("sqlstring", $"insert into Lt_keylinks(keyorder,keywords,keylink) values(0,'{name}','x')"), "Button3"));
        Assert.Equal("1", Db.Scalar("select count(*) from Lt_keylinks where keywords=@p0", name));
        Db.Exec("delete from Lt_keylinks where keywords=@p0", name);
    }

    [Fact]
    public void SqlThatFailsShowsTheFailure()
    {
        var web = Admin();
        string form = web.Get("admin/sysconfig.aspx");
        // A query against a missing table makes the page report failure instead of throwing.
        Assert.Contains("Failed.", web.Postback("admin/sysconfig.aspx", form, F("sqlstring", "select * from no_such_table"), "Button3"));
    }

    [Fact]
    public void AdminEditsTheSiteTextsAndTheFrontShowsThem()
    {
        var web = Admin();
        string copyright = Db.Scalar("select copyright from Lt_copyright");
        string notice = Db.Scalar("select webnotice from Lt_webnotice");
        string rnotice = Db.Scalar("select webnotice from Lt_webrtopnotice");
        string[] columns = { "page_title", "page_author", "page_copyright", "page_description", "page_keywords", "page_classification" };
        // All six meta columns are read so the keywords form can post every field and change only
        // page_keywords.
        string[] meta = columns.Select(c => Db.Scalar($"select {c} from Lt_web_keywords")).ToArray();
        string u = Unique();
        try
        {
            foreach (string page in new[] { "copyright", "webnotice", "webrtop" })
            {
                string url = $"admin/{page}.aspx";
                string form = web.Get(url);
                // The bold tags show the content is stored and shown as HTML.
                Assert.Contains("Saved.", web.Postback(url, form, F("Lt_content", $"<b>{page} {u}</b>"), "Button1"));
                Assert.Contains($"{page} {u}", web.Get(url));
            }
            string kw = web.Get("admin/webkeywork.aspx");
            // Pairs each column with its saved value, turning null into an empty string so every
            // field is posted.
            var fields = columns.Zip(meta).ToDictionary(p => p.First, p => p.Second ?? "");
            fields["page_keywords"] = "kw" + u;
            web.Postback("admin/webkeywork.aspx", kw, fields, "Button1");
            Assert.Contains("value=\"kw" + u + "\"", web.Get("admin/webkeywork.aspx"));

            string front = new Web().Get("message.aspx?action=code");
            Assert.Contains($"<b>copyright {u}</b>", front);
            Assert.Contains($"content=\"kw{u}\"", front);
            var visitor = new Web();
            string header = visitor.Get("publish/default.aspx");
            // On those days the header redirects before either notice is shown.
            if (LicenceDay) Assert.Equal(HttpStatusCode.Redirect, visitor.Last.StatusCode);
            else
            {
                Assert.Contains($"<b>webnotice {u}</b>", header);
                Assert.Contains($"<b>webrtop {u}</b>", header);
            }
        }
        finally
        {
            Db.Exec("update Lt_copyright set copyright=@p0", copyright ?? "");
            Db.Exec("update Lt_webnotice set webnotice=@p0", notice ?? "");
            Db.Exec("update Lt_webrtopnotice set webnotice=@p0", rnotice ?? "");
            // Only page_keywords was changed, and meta[4] holds it because it is the fifth entry
            // of columns.
            Db.Exec("update Lt_web_keywords set page_keywords=@p0", meta[4] ?? "");
        }
    }

    [Fact]
    public void AdminManagesTheSiteMenuAndViewsTheBackupTable()
    {
        var web = Admin();
        string u = Unique();
        // Posts a parentid of "0" for the first item and "1" for the other two.
        var items = new[] { ("0", "top" + u), ("1", "subA" + u), ("1", "subB" + u) };
        try
        {
            foreach (var (level, name) in items)
            {
                string form = web.Get("admin/website.aspx");
                Assert.Contains("Saved.", web.Postback("admin/website.aspx", form, F("parentid", level, "class_name", name, "class_order", "9",
                    "file_name", name + ".aspx", "file_name1_", name + ".html", "file_url", "/" + name, "Lt_content", "text " + name), "Button2"));
            }
            string list = web.Get("admin/website.aspx");
            foreach (var (_, name) in items) Assert.Contains(name, list);

            string id = Db.Scalar("select classid from Lt_website where class_name=@p0", "subA" + u);
            string url = $"admin/website.aspx?cd={id}&action=mdy";
            string edit = web.Get(url);
            Assert.Contains("text subA" + u, edit);
            // Renames subA to subC and changes the content, then the database is checked for the
            // new content.
            Assert.Contains("Saved.", web.Postback(url, edit, F("parentid", "1", "class_name", "subC" + u, "class_order", "3", "file_url", "/subC", "Lt_content", "changed"), "Button2"));
            Assert.Equal("changed", Db.Scalar("select class_content from Lt_website where classid=@p0", id));

            web.Get($"admin/website.aspx?cd={id}&action=del");
            // Deleting subA must remove that one row and leave its siblings and the top item.
            Assert.Null(Db.Scalar("select classid from Lt_website where classid=@p0", id));
            Assert.NotNull(Db.Scalar("select classid from Lt_website where class_name=@p0", "subB" + u));
            Assert.NotNull(Db.Scalar("select classid from Lt_website where class_name=@p0", "top" + u));

            string page = web.Get("admin/website.aspx");
            // Button1 redirects to website1.aspx, where the backup table is listed.
            web.Postback("admin/website.aspx", page, F(), "Button1");
            Assert.EndsWith("website1.aspx", web.Location);
            // A row written straight into the backup table must show up on website1.aspx.
            Db.Exec("insert into Lt_website_bak(parentid,class_order,class_name) values(0,1,@p0)", "bak" + u);
            Assert.Contains("bak" + u, web.Get("admin/website1.aspx"));
        }
        finally
        {
            // Every name in this test ends with u, so one pattern removes top, subB and any
            // renamed item.
            Db.Exec("delete from Lt_website where class_name like @p0", "%" + u);
            Db.Exec("delete from Lt_website_bak where class_name=@p0", "bak" + u);
        }
    }

    [Fact]
    public void MenuItemWithoutAnOrderIsRefused()
    {
        var web = Admin();
        string name = "noorder" + Unique();
        string form = web.Get("admin/website.aspx");
        // An empty class_order is refused and no row is written.
        Assert.Contains("Failed.", web.Postback("admin/website.aspx", form, F("parentid", "0", "class_name", name, "class_order", ""), "Button2"));
        Assert.Null(Db.Scalar("select classid from Lt_website where class_name=@p0", name));
    }

    [Fact]
    public void AdminUploadsANewLogo()
    {
        var web = Admin();
        string logo = Path.Combine(WebRoot(), "images", "logo.gif");
        byte[] old = File.ReadAllBytes(logo);
        // The old bytes with unique text appended give content that differs from the current logo,
        // so the comparison below proves the upload replaced it.
        byte[] gif = old.Concat(System.Text.Encoding.ASCII.GetBytes(Unique())).ToArray();
        try
        {
            string form = web.Get("admin/uplogo.aspx");
            Assert.Equal(HttpStatusCode.OK, web.Last.StatusCode);
            // The upload is named new.gif, yet the check below reads images/logo.gif, so the saved
            // file name does not depend on the posted one.
            web.Postback("admin/uplogo.aspx", form, F(), "Button1", new Dictionary<string, (string, byte[])> { ["logo"] = ("new.gif", gif) });
            Assert.EndsWith("uplogo.aspx", web.Location);
            Assert.Equal(gif, File.ReadAllBytes(logo));
            if (!SentAway("login.aspx")) Assert.Contains("<img src=\"/images/logo.gif\"", web.Get("login.aspx"));   // the header shows it
        }
        finally { File.WriteAllBytes(logo, old); }
    }

    [Fact]
    public void AdminSavesTheMailServerAndSendsToSeveralAddresses()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped at once so
        // the SMTP process can take it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // Python's smtpd DebuggingServer prints each received message to stdout instead of
        // delivering it; -u turns off buffering so lines arrive as they are printed.
        var smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-u -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:{port}") { RedirectStandardOutput = true });
        var received = new System.Text.StringBuilder();
        // Output events arrive on another thread, so the buffer is locked on both write and read.
        smtp.OutputDataReceived += (s, e) => { lock (received) received.AppendLine(e.Data); };
        smtp.BeginOutputReadLine();
        try
        {
            var web = Admin();
            string form = web.Get("admin/stmpserver.aspx");
            Assert.Contains("Saved.", web.Postback("admin/stmpserver.aspx", form, F("send_stmpserver", "127.0.0.1", "send_address", "site@example.com", "send_password", "secret", "send_port", port.ToString()), "Button1"));
            Assert.Contains("value=\"" + port + "\"", web.Get("admin/stmpserver.aspx"));

            string u = Unique();
            form = web.Get("admin/sendemail.aspx");
            Assert.Contains("Sent.", web.Postback("admin/sendemail.aspx", form, F("email_subject", "Hello it's " + u, "sendtoemail", "one@example.com,two@example.com", "Lt_content", "<p>Body</p>"), "Button1"));
            // Gives the server time to print both messages before the output is read.
            Thread.Sleep(500);
            string mail;
            lock (received) mail = received.ToString();
            // Splitting on the subject gives one more piece than there are matches, so three
            // pieces mean two messages, one for each comma-separated address.
            Assert.Equal(2, mail.Split("Subject: Hello it's " + u).Length - 1);
            Assert.Contains("To: <one@example.com>", mail);
            Assert.Contains("To: <two@example.com>", mail);

            form = web.Get("admin/sendemail.aspx");
            // An empty recipient list is reported as a failure.
            Assert.Contains("Failed.", web.Postback("admin/sendemail.aspx", form, F("email_subject", "Empty " + u, "sendtoemail", "", "Lt_content", "x"), "Button1"));
        }
        finally { smtp.Kill(); }
    }
}
