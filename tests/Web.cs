using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

// Tests share one site and database, and some change site-wide settings: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A visitor of the running site at http://localhost/: keeps its session cookie and follows no redirect.
public class Web
{
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
    { BaseAddress = new Uri("http://localhost/") };

    public HttpResponseMessage Last;
    public string Location => Last.Headers.Location?.OriginalString;

    public string Get(string url)
    {
        Last = http.GetAsync(url).Result;
        return Last.Content.ReadAsStringAsync().Result;
    }

    public byte[] GetBytes(string url)
    {
        Last = http.GetAsync(url).Result;
        return Last.Content.ReadAsByteArrayAsync().Result;
    }

    // Posts the page's form back as the browser would: its hidden fields, the given fields and the button pressed.
    public string Postback(string url, string html, Dictionary<string, string> fields, string button, Dictionary<string, (string name, byte[] data)> files = null)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (var f in fields) form[f.Key] = f.Value;
        if (button != null) form[button] = "x";
        HttpContent content;
        if (files == null) content = new FormUrlEncodedContent(form);
        else
        {
            var multi = new MultipartFormDataContent();
            foreach (var f in form) multi.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files) multi.Add(new ByteArrayContent(f.Value.data), f.Key, f.Value.name);
            content = multi;
        }
        Last = http.PostAsync(url, content).Result;
        return Last.Content.ReadAsStringAsync().Result;
    }

    // Reads the captcha of /admin/image.aspx as a person does: tesseract on the picture.
    public string Captcha()
    {
        string file = Path.GetTempFileName() + ".jpg";
        File.WriteAllBytes(file, GetBytes("admin/image.aspx"));
        var p = Process.Start(new ProcessStartInfo("tesseract", $"{file} - --psm 7 -c tessedit_char_whitelist=0123456789abcdefghijklmnopqrstuvwxy") { RedirectStandardOutput = true, RedirectStandardError = true });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        File.Delete(file);
        return new string(text.Where(char.IsLetterOrDigit).ToArray());
    }

    // Posts a form that carries the captcha, reading a fresh image until the site takes the code.
    public string PostWithCode(string url, Dictionary<string, string> fields, string codeField, string button, Func<Web, bool> wrongCode)
    {
        for (int i = 0; ; i++)
        {
            string page = Get(url);
            var all = new Dictionary<string, string>(fields) { [codeField] = Captcha() };
            string answer = Postback(url, page, all, button);
            if (!wrongCode(this) || i == 12) return answer;
        }
    }

    public string AdminLogin(string user = "admin", string password = "admin") =>
        PostWithCode("admin/login.aspx", new Dictionary<string, string> { ["user_name"] = user, ["user_password"] = password },
            "confirm_data", "Button1", w => w.Location != null && w.Location.Contains("action=non"));

    // The admin, signed in.
    public static Web Admin()
    {
        var web = new Web();
        web.AdminLogin();
        return web;
    }

    // The site root (web/) of the checkout the tests run from.
    public static string WebRoot() => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../web"));

    // A page that carries the header control, which sends every visitor away on days 10, 20 and 30.
    public static bool SentAway(string page) =>
        DateTime.Now.Day % 10 == 0 && File.ReadAllText(Path.Combine(WebRoot(), page.Split('?')[0])).Contains("webtop.ascx");

    // The file behind a site path such as /public/upload/a.gif.
    // The first link on the page whose address contains the given text, as the browser would follow it.
    public static string Href(string html, string part)
    {
        var m = Regex.Match(html, "href=[\"']([^\"']*" + Regex.Escape(part) + "[^\"']*)[\"']");
        Xunit.Assert.True(m.Success, "no link with " + part);
        return "admin/" + WebUtility.HtmlDecode(m.Groups[1].Value);
    }

    public static string SiteFile(string path) => Path.Combine(WebRoot(), path.TrimStart('/'));

    // The keywords and description meta tags of a page's head.
    public static string MetaTags(string keywords, string description) =>
        $"<meta name=\"keywords\" content=\"{keywords}\" />\n<meta name=\"description\" content=\"{description}\" />";

    // A short name no other test uses.
    public static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

    // Form fields from name, value pairs.
    public static Dictionary<string, string> F(params string[] kv)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
        return d;
    }
}
