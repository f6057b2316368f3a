/*
 * Drives the admin video and download pages over HTTP and checks the results in the database and
 * on disk. Each test starts from the client that Admin() returns and creates rows whose names
 * carry a Unique() suffix, so it can find them again by name. Rows come from form postbacks or
 * from direct SQL through Db. The tests then assert on page text, on the redirect target in
 * Location, on column values read with Db.Scalar, and on site files reached through SiteFile.
 * Small helpers seed classes in one batch or find the posted name of a checkbox.
 */
using System.Net;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using static Web;

// The admin's video and download pages.
public class AdminVideoSourceTests
{
    // Job 1: classes and sub-classes added, edited (with the remark) and deleted; a class's videos browsed page by page.
    [Fact]
    public void AdminManagesVideoClassesAndBrowsesAClassPaged()
    {
        // Admin() gives the client that every step below goes through; page text from one call is
        // handed to the next Postback, so each postback builds on the page the previous one
        // returned.
        var web = Admin();
        string top = "vtop" + Unique(), sub = "vsub" + Unique();
        string page = web.Get("admin/video_class.aspx");
        // parentid 0 makes a top-level class. The Lt_content field is stored as class_remark, as
        // the edit step shows when it reads that column back.
        page = web.Postback("admin/video_class.aspx", page, F("parentid", "0", "class_name", top, "class_order", "1", "Lt_content", "first"), "Button1");
        Assert.Contains("Saved.", page);
        string topId = Db.Scalar("select classid from Lt_video_class where class_name=@p0", top);
        // Posting on the page returned by the first save, with parentid set to the new top id,
        // creates the sub-class under it.
        page = web.Postback("admin/video_class.aspx", page, F("parentid", topId, "class_name", sub, "class_order", "2", "Lt_content", ""), "Button1");
        Assert.Contains("Saved.", page);
        // The lookup filters on parentid as well as name, so a match proves the class was saved
        // under the top class.
        string subId = Db.Scalar("select classid from Lt_video_class where class_name=@p0 and parentid=@p1", sub, topId);
        Assert.NotNull(subId);

        page = web.Get("admin/video_class.aspx?id=" + subId);
        Assert.Contains("value=\"" + sub + "\"", page);
        // The edit posts to the same page with ?id; the renamed class and new remark are then
        // checked in the table.
        page = web.Postback("admin/video_class.aspx?id=" + subId, page, F("parentid", topId, "class_name", sub + "x", "class_order", "3", "Lt_content", "edited remark"), "Button1");
        Assert.Contains("Saved.", page);
        Assert.Equal("edited remark", Db.Scalar("select class_remark from Lt_video_class where classid=@p0", subId));

        page = web.Get("admin/video_cls.aspx");
        Assert.Contains(top, page);
        // The class tree page must link each class to its own video list by classid.
        Assert.Contains("video_list.aspx?classid=" + subId, page);

        // Sixteen rows go straight into the table with empty pictures and imageid 0, which is
        // enough rows to need a second list page.
        for (int i = 1; i <= 16; i++)
            Db.Exec("insert into Lt_video_data(classid,source_title,source_image1,source_image2,imageid) values(@p0,@p1,'','',0)", subId, sub + "-v" + i);
        page = web.Get("admin/video_list.aspx?classid=" + subId);
        // The trailing "<" keeps "-v1" from also matching "-v10" to "-v16". Page 1 must show v16
        // and not v1, and v1 must then appear on page 2.
        Assert.Contains(sub + "-v16<", page);
        Assert.DoesNotContain(sub + "-v1<", page);
        Assert.Contains("video_list.aspx?classid=" + subId + "&page=2", page);
        page = web.Get("admin/video_list.aspx?classid=" + subId + "&page=2");
        Assert.Contains(sub + "-v1<", page);

        // The delete link is taken from the class page through Href rather than built here, so the
        // request uses whatever the page puts in that link.
        web.Get(Href(web.Get("admin/video_class.aspx"), "video_class.aspx?id=" + topId + "&action=del"));
        // Deleting the top class must also remove its sub-class and the sub-class's sixteen
        // videos.
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_video_class where classid in (@p0,@p1)", topId, subId));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_video_data where classid=@p0", subId));
    }

    // A request without a class goes back to the video classes (it went to the download classes).
    [Fact]
    public void VideoListWithoutAClassGoesToTheVideoClasses()
    {
        var web = Admin();
        web.Get("admin/video_list.aspx");
        // Location holds the redirect target, so a list request with no classid must land on the
        // video class tree.
        Assert.Equal("/admin/video_cls.aspx", web.Location);
    }

    /// <summary>
    /// Bytes that the tests upload as a .gif picture and later compare byte for byte with what the
    /// site serves back.
    /// </summary>
    static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

    /// <summary>
    /// One batch inserts a top-level class and selects its id by name, so the name must be unique
    /// for the select to return this row.
    /// </summary>
    static string NewVideoClass(string name) =>
        Db.Scalar("insert into Lt_video_class(parentid,class_name,class_order,class_ico) values(0,@p0,1,''); select classid from Lt_video_class where class_name=@p0", name);

    // Job 2: videos added with a picture, one edited, one deleted; the kept one shows on its public page.
    [Fact]
    public void AdminAddsEditsAndDeletesVideos()
    {
        var web = Admin();
        string cls = "vcls" + Unique(), a = "va" + Unique(), b = "vb" + Unique();
        string classId = NewVideoClass(cls);
        // Two videos are added through the same form, each with the picture in FileUpload1.
        foreach (string title in new[] { a, b })
        {
            string form = web.Get("admin/video_upload.aspx");
            string done = web.Postback("admin/video_upload.aspx", form, F("classid", classId, "source_title", title, "source_url", "http://example.com/", "Lt_content", title + " text", "ftppath", ""),
                "Button1", new() { ["FileUpload1"] = ("p.gif", Gif) });
            Assert.Contains("Saved.", done);
            System.Threading.Thread.Sleep(1100); // file names are per second
        }
        string idA = Db.Scalar("select sourceid from Lt_video_data where source_title=@p0", a);
        string idB = Db.Scalar("select sourceid from Lt_video_data where source_title=@p0", b);
        string picture = Db.Scalar("select source_image1 from Lt_video_data where sourceid=@p0", idA);
        // The stored picture path must sit in a numbered folder and end in "0.gif". The download
        // file in the downloads test ends in "1.zip" instead.
        Assert.Matches("^/video/folder[0-9]/[0-9]+0\\.gif$", picture);
        // The path is site-rooted, so its leading slash is trimmed before it is fetched relative
        // to the site.
        Assert.Equal(Gif, web.GetBytes(picture.TrimStart('/')));

        string page = web.Get("admin/video_modify.aspx?id=" + idA);
        Assert.Contains("value=\"" + a + "\"", page);
        // The edit posts no new picture and sets ftppath with CheckBox1 on. The checks that follow
        // expect ftppath in source_image2 and the old picture kept in source_image1.
        page = web.Postback("admin/video_modify.aspx?id=" + idA, page, F("classid", classId, "source_title", a + "x", "Lt_content", "new text", "ftppath", "/video/clip.swf", "CheckBox1", "on"), "Button1");
        Assert.Contains("Saved.", page);
        Assert.Equal(a + "x", Db.Scalar("select source_title from Lt_video_data where sourceid=@p0", idA));
        Assert.Equal("/video/clip.swf", Db.Scalar("select source_image2 from Lt_video_data where sourceid=@p0", idA));
        Assert.Equal(picture, Db.Scalar("select source_image1 from Lt_video_data where sourceid=@p0", idA));

        web.Get("admin/video_delete.aspx?id=" + idB);
        // Stripping "/admin/" lets the check pass whether Location is given relative or with its
        // folder.
        Assert.Equal("video_list.aspx?classid=" + classId, web.Location.Replace("/admin/", ""));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_video_data where sourceid=@p0", idB));

        // needs the publish pages of #6
        Assert.Contains(a + "x", web.Get("publish/video.aspx?id=" + idA));
    }

    // With nothing filled in but the title and no picture, the video is stored without one; edit needs an id.
    [Fact]
    public void VideoWithoutPictureIsStoredAndEditWithoutIdGoesToUpload()
    {
        var web = Admin();
        string title = "vnop" + Unique();
        string form = web.Get("admin/video_upload.aspx");
        // classid 0 and no file upload; the row must still be saved, with an empty source_image1.
        Assert.Contains("Saved.", web.Postback("admin/video_upload.aspx", form, F("classid", "0", "source_title", title, "ftppath", ""), "Button1"));
        Assert.Equal("", Db.Scalar("select source_image1 from Lt_video_data where source_title=@p0", title));
        // Opening the edit page with no id must redirect to the upload page.
        web.Get("admin/video_modify.aspx");
        Assert.Equal("/admin/video_upload.aspx", web.Location);
    }

    // Job 3: the static video pages and list pages are written under web/html/ (needs the publish pages of #6).
    [Fact]
    public void AdminGeneratesTheStaticVideoPages()
    {
        var web = Admin();
        string top = "vgt" + Unique(), sub = "vgs" + Unique();
        string topId = NewVideoClass(top);
        // The sub-class is inserted with the new top class as parent, so both the catalog and the
        // class static pages have something to list.
        string subId = Db.Scalar("insert into Lt_video_class(parentid,class_name,class_order,class_ico) values(@p0,@p1,1,''); select classid from Lt_video_class where class_name=@p1", topId, sub);
        foreach (string t in new[] { sub + "-1", sub + "-2" })
            Db.Exec("insert into Lt_video_data(classid,source_title,source_image1,source_image2,imageid) values(@p0,@p1,'','',0)", subId, t);
        string id = Db.Scalar("select sourceid from Lt_video_data where source_title=@p0", sub + "-2");

        // Both generators must answer with "success." before any file under html/ is read.
        Assert.Contains("success.", web.Get("admin/video_mkhtml.aspx"));
        Assert.Contains("success.", web.Get("admin/mkvideopage.aspx"));
        // Each pair names a generated file and the publish page it is built from.
        foreach (var (file, from) in new[] { ("video_" + id, "video"), ("videos_1", "videos"), ("video_catalog_" + topId + "_1", "video_catalog"), ("video_class_" + subId + "_1", "video_class") })
            Assert.True(web.Get("html/" + file + ".html").Contains(sub + "-2") != SentAway("publish/" + from + ".aspx"), file);
    }


    /// <summary>
    /// The download counterpart of NewVideoClass; parent defaults to "0" for a top-level class and
    /// takes another class's id for a sub-class.
    /// </summary>
    static string NewSourceClass(string name, string parent = "0") =>
        Db.Scalar("insert into Lt_source_class(parentid,class_name,class_order,class_ico) values(@p0,@p1,1,''); select classid from Lt_source_class where class_name=@p1", parent, name);

    // Job 4: download classes added, edited (with the remark) and deleted with their downloads and group images; a class's downloads paged.
    [Fact]
    public void AdminManagesDownloadClassesAndBrowsesAClassPaged()
    {
        var web = Admin();
        string top = "stop" + Unique(), sub = "ssub" + Unique();
        string page = web.Get("admin/source_class.aspx");
        page = web.Postback("admin/source_class.aspx", page, F("parentid", "0", "class_name", top, "class_order", "1", "Lt_content", "first"), "Button1");
        Assert.Contains("Saved.", page);
        string topId = Db.Scalar("select classid from Lt_source_class where class_name=@p0", top);
        page = web.Postback("admin/source_class.aspx", page, F("parentid", topId, "class_name", sub, "class_order", "2", "Lt_content", ""), "Button1");
        Assert.Contains("Saved.", page);
        // Found by name and parentid, so a match proves the sub-class sits under the top class.
        string subId = Db.Scalar("select classid from Lt_source_class where class_name=@p0 and parentid=@p1", sub, topId);

        page = web.Get("admin/source_class.aspx?id=" + subId);
        page = web.Postback("admin/source_class.aspx?id=" + subId, page, F("parentid", topId, "class_name", sub + "x", "class_order", "3", "Lt_content", "edited remark"), "Button1");
        Assert.Contains("Saved.", page);
        Assert.Equal("edited remark", Db.Scalar("select class_remark from Lt_source_class where classid=@p0", subId));

        page = web.Get("admin/source_cls.aspx");
        Assert.Contains(top, page);
        Assert.Contains("source_list.aspx?classid=" + subId, page);

        for (int i = 1; i <= 16; i++)
            Db.Exec("insert into Lt_source_data(classid,source_title,source_image1,source_image2,imageid) values(@p0,@p1,'/source/ico/source_demo.gif','',0)", subId, sub + "-d" + i);
        page = web.Get("admin/source_list.aspx?classid=" + subId);
        Assert.Contains(sub + "-d16<", page);
        Assert.Contains("source_list.aspx?classid=" + subId + "&page=2", page);
        // As with videos, the "<" keeps "-d1" from also matching "-d10" to "-d16".
        Assert.Contains(sub + "-d1<", web.Get("admin/source_list.aspx?classid=" + subId + "&page=2"));

        // Random.Shared.Next(99999999) returns 0 to 99999998, so the id falls between 900000000
        // and 999999998.
        long imageId = 900000000 + Random.Shared.Next(99999999);
        // A group image file is written under the site and registered in Lt_upload_image. It is
        // then tied to the d1 download through imageid, so the class delete has a group image to
        // remove.
        string groupImage = "/source/upload/" + "g" + Unique() + ".gif";
        File.WriteAllBytes(SiteFile(groupImage), Gif);
        Db.Exec("insert into Lt_upload_image(imageid,image_path,confirmid) values(@p0,@p1,1)", imageId, groupImage);
        Db.Exec("update Lt_source_data set imageid=@p0 where source_title=@p1", imageId, sub + "-d1");

        web.Get(Href(web.Get("admin/source_class.aspx"), "source_class.aspx?id=" + topId + "&action=del"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_source_class where classid in (@p0,@p1)", topId, subId));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_source_data where classid=@p0", subId));
        // The group image file must be gone from disk after the class delete, while the shared
        // demo picture must stay.
        Assert.False(File.Exists(SiteFile(groupImage)));
        Assert.True(File.Exists(SiteFile("/source/ico/source_demo.gif")));   // the demo picture the other downloads share
    }

    // Job 5: the operating systems and languages that downloads pick from; deleting a language resets the downloads that had it.
    [Fact]
    public void AdminManagesOperatingSystemsAndLanguages()
    {
        var web = Admin();
        // The same checks run for both list pages. Each tuple gives the page, its name and order
        // fields, the table, the key column and the name column.
        foreach (var (url, name, order, table, key, nameCol) in new[] {
            ("admin/operation_system.aspx", "system_type", "system_typeorder", "Lt_operation_class", "systemid", "system_type"),
            ("admin/code_class.aspx", "product_type", "product_typeorder", "Lt_code_class", "ptypeid", "product_type") })
        {
            string one = "n1" + Unique(), two = "n2" + Unique();
            string page = web.Get(url);
            // Adding posts through sub_button; the second add's name must then appear in the
            // returned page.
            page = web.Postback(url, page, F(name, one, order, "1"), "sub_button");
            Assert.Contains("Saved.", page);
            page = web.Postback(url, page, F(name, two, order, "2"), "sub_button");
            Assert.Contains(two, page);
            // Table and column names come only from the fixed tuple above; the looked-up values
            // are still passed as parameters.
            string id1 = Db.Scalar($"select {key} from {table} where {nameCol}=@p0", one);
            string id2 = Db.Scalar($"select {key} from {table} where {nameCol}=@p0", two);

            // cd carries the row key and action=mdy opens it for editing with its current name
            // filled in.
            page = web.Get(url + "?cd=" + id1 + "&action=mdy");
            Assert.Contains("value=\"" + one + "\"", page);
            Assert.Contains("Saved.", web.Postback(url + "?cd=" + id1 + "&action=mdy", page, F(name, one + "x", order, "3"), "sub_button"));
            Assert.Equal(one + "x", Db.Scalar($"select {nameCol} from {table} where {key}=@p0", id1));
            // The renamed entry must show on the download upload form, which offers these entries
            // to pick from.
            Assert.Contains(one + "x", web.Get("admin/source_upload.aspx"));

            string download = "d" + Unique();
            // Languages are stored in tech_lang and systems in operation_os, so the matching
            // column is chosen from the table.
            string column = table == "Lt_code_class" ? "tech_lang" : "operation_os";
            // A download that refers to the second entry, so its reset after the delete can be
            // checked.
            Db.Exec($"insert into Lt_source_data(classid,source_title,{column},imageid) values(0,@p0,@p1,0)", download, id2);
            int productId = 900000000 + Random.Shared.Next(99999999);
            // A product row is given the same ptypeid to show that the delete leaves Lt_products
            // alone.
            Db.Exec("insert into Lt_products(productid,ptypeid,product_name,product_pices) values(@p0,@p1,@p2,'|')", productId, id2, download);
            // The delete link is found on the list page through Href, and the reply must report
            // "Saved.".
            Assert.Contains("Saved.", web.Get(Href(web.Get(url), "?cd=" + id2 + "&action=del")));
            Assert.Equal("0", Db.Scalar($"select count(*) from {table} where {key}=@p0", id2));
            // The download's column must read back as "0" once the entry it named is deleted.
            Assert.Equal("0", Db.Scalar($"select {column} from Lt_source_data where source_title=@p0", download));
            Assert.Equal(id2, Db.Scalar("select ptypeid from Lt_products where productid=@p0", productId));
        }
    }

    // An operating system with no order is not saved.
    [Fact]
    public void OperatingSystemWithoutOrderIsNotSaved()
    {
        var web = Admin();
        string name = "os" + Unique();
        string page = web.Get("admin/operation_system.aspx");
        // An empty order must be refused with "Not saved." and leave no row for the name.
        Assert.Contains("Not saved.", web.Postback("admin/operation_system.aspx", page, F("system_type", name, "system_typeorder", ""), "sub_button"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_operation_class where system_type=@p0", name));
    }

    /// <summary>
    /// Returns the name attribute, such as "tech_lang$2", of the checkbox in the given list whose
    /// tag also carries value="&lt;value&gt;". Without a match, Groups[1].Value is empty. Only
    /// digit ids are passed as values here.
    /// </summary>
    static string CheckBoxName(string page, string list, string value) =>
        System.Text.RegularExpressions.Regex.Match(page, "name=\"(" + list + "\\$\\d+)\"[^>]* value=\"" + value + "\"").Groups[1].Value;

    // Job 6: downloads added with picture, file, languages and systems, one edited, one deleted with its files;
    // the kept one shows on its public page and its file downloads.
    [Fact]
    public void AdminAddsEditsAndDeletesDownloads()
    {
        var web = Admin();
        string cls = NewSourceClass("scls" + Unique());
        string lang1 = "l" + Unique(), lang2 = "l" + Unique(), os = "o" + Unique();
        // The next key is worked out inside the insert as the current maximum plus one; isnull
        // makes it 1 on an empty table, and a maximum of 4 gives 5.
        Db.Exec("insert into Lt_code_class(ptypeid,product_typeorder,product_type) select isnull(max(ptypeid),0)+1,0,@p0 from Lt_code_class", lang1);
        Db.Exec("insert into Lt_code_class(ptypeid,product_typeorder,product_type) select isnull(max(ptypeid),0)+1,0,@p0 from Lt_code_class", lang2);
        Db.Exec("insert into Lt_operation_class(systemid,system_typeorder,system_type) select isnull(max(systemid),0)+1,0,@p0 from Lt_operation_class", os);
        string l1 = Db.Scalar("select ptypeid from Lt_code_class where product_type=@p0", lang1);
        string l2 = Db.Scalar("select ptypeid from Lt_code_class where product_type=@p0", lang2);
        string o1 = Db.Scalar("select systemid from Lt_operation_class where system_type=@p0", os);
        // The file bytes include lang1's unique name, so each run uploads different content, which
        // is compared after download.
        byte[] zip = System.Text.Encoding.ASCII.GetBytes("PK zip " + lang1);

        string a = "sa" + Unique(), b = "sb" + Unique();
        foreach (string title in new[] { a, b })
        {
            string form = web.Get("admin/source_upload.aspx");
            // Each checked box is posted as its found name with its id as the value: both
            // languages and the one system, plus a picture and a file.
            string done = web.Postback("admin/source_upload.aspx", form, F("classid", cls, "source_title", title, "Lt_content", title + " text", "ftppath", "",
                CheckBoxName(form, "tech_lang", l1), l1, CheckBoxName(form, "tech_lang", l2), l2, CheckBoxName(form, "operation_os", o1), o1),
                "Button1", new() { ["FileUpload1"] = ("p.gif", Gif), ["FileUpload2"] = ("f.zip", zip) });
            Assert.Contains("Saved.", done);
            System.Threading.Thread.Sleep(1100); // file names are per second
        }
        string idA = Db.Scalar("select sourceid from Lt_source_data where source_title=@p0", a);
        string idB = Db.Scalar("select sourceid from Lt_source_data where source_title=@p0", b);
        // Checked languages are stored comma-joined in form order; ids 5 and 6 would be stored as
        // "5,6".
        Assert.Equal(l1 + "," + l2, Db.Scalar("select tech_lang from Lt_source_data where sourceid=@p0", idA));
        Assert.Equal(o1, Db.Scalar("select operation_os from Lt_source_data where sourceid=@p0", idA));
        string fileA = Db.Scalar("select source_image2 from Lt_source_data where sourceid=@p0", idA);
        Assert.Matches("^/source/folder[0-9]/[0-9]+1\\.zip$", fileA);
        Assert.Equal(zip, web.GetBytes(fileA.TrimStart('/')));

        string page = web.Get("admin/source_modify.aspx?id=" + idA);
        // The edit page must come back with the saved choices already checked.
        Assert.Contains("checked=\"checked\"", page);
        // Only l1 and o1 are posted this time, so tech_lang must shrink to l1 alone. Passing fileA
        // as ftppath keeps the uploaded file.
        page = web.Postback("admin/source_modify.aspx?id=" + idA, page, F("classid", cls, "source_title", a + "x", "Lt_content", "new text", "ftppath", fileA,
            CheckBoxName(page, "tech_lang", l1), l1, CheckBoxName(page, "operation_os", o1), o1), "Button1");
        Assert.Contains("Saved.", page);
        Assert.Equal(a + "x", Db.Scalar("select source_title from Lt_source_data where sourceid=@p0", idA));
        Assert.Equal(l1, Db.Scalar("select tech_lang from Lt_source_data where sourceid=@p0", idA));

        // B's picture and file paths are read before the delete, since the row holding them is
        // removed.
        string pictureB = Db.Scalar("select source_image1 from Lt_source_data where sourceid=@p0", idB);
        string fileB = Db.Scalar("select source_image2 from Lt_source_data where sourceid=@p0", idB);
        web.Get("admin/source_delete.aspx?id=" + idB);
        Assert.Equal("source_list.aspx?classid=" + cls, web.Location.Replace("/admin/", ""));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_source_data where sourceid=@p0", idB));
        // Both of B's files must be gone from disk.
        Assert.False(File.Exists(SiteFile(fileB)) || File.Exists(SiteFile(pictureB)));

        // needs the publish pages of #6 and /downfile.aspx of #7
        string shown = web.Get("publish/source.aspx?id=" + idA);
        // When the publish page is sent away, its reply must be a redirect (302) instead of the
        // page with the title.
        if (SentAway("publish/source.aspx")) Assert.Equal(HttpStatusCode.Redirect, web.Last.StatusCode);
        else Assert.Contains(a + "x", shown);
        // downfile.aspx takes the escaped site path in fp and must return the exact bytes
        // uploaded.
        Assert.Equal(zip, web.GetBytes("downfile.aspx?fp=" + Uri.EscapeDataString(fileA)));
    }

    // A download added without a picture gets the demo picture; an edit with a picture replaces it, and a delete of one
    // that has it, keep the demo file.
    [Fact]
    public void DownloadWithoutPictureGetsTheDemoPictureUntilAnEditGivesOne()
    {
        var web = Admin();
        string title = "snop" + Unique();
        string form = web.Get("admin/source_upload.aspx");
        // Saved with no picture, the download must get the shared demo picture path.
        Assert.Contains("Saved.", web.Postback("admin/source_upload.aspx", form, F("classid", "0", "source_title", title, "ftppath", ""), "Button1"));
        string id = Db.Scalar("select sourceid from Lt_source_data where source_title=@p0", title);
        Assert.Equal("/source/ico/source_demo.gif", Db.Scalar("select source_image1 from Lt_source_data where sourceid=@p0", id));

        string page = web.Get("admin/source_modify.aspx?id=" + id);
        // An edit that posts a picture must replace the demo path with an uploaded ".gif" path.
        page = web.Postback("admin/source_modify.aspx?id=" + id, page, F("classid", "0", "source_title", title, "ftppath", ""), "Button1",
            new() { ["FileUpload1"] = ("p.gif", Gif) });
        Assert.Contains("Saved.", page);
        Assert.Matches("^/source/folder[0-9]/[0-9]+0\\.gif$", Db.Scalar("select source_image1 from Lt_source_data where sourceid=@p0", id));
        // A second download is posted with the same form text and also gets the demo picture.
        // Deleting it must keep the demo file, which other rows share.
        Assert.Contains("Saved.", web.Postback("admin/source_upload.aspx", form, F("classid", "0", "source_title", title + "b", "ftppath", ""), "Button1"));
        web.Get("admin/source_delete.aspx?id=" + Db.Scalar("select sourceid from Lt_source_data where source_title=@p0", title + "b"));
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_source_data where source_title=@p0", title + "b"));
        Assert.True(File.Exists(SiteFile("/source/ico/source_demo.gif")));
    }

    // Job 7: the static download pages and list pages are written under web/html/ (needs the publish pages of #6).
    [Fact]
    public void AdminGeneratesTheStaticDownloadPages()
    {
        var web = Admin();
        string top = "sgt" + Unique(), sub = "sgs" + Unique();
        string topId = NewSourceClass(top);
        // Created under the top class so the catalog page for the top and the class page for the
        // sub both have rows.
        string subId = NewSourceClass(sub, topId);
        foreach (string t in new[] { sub + "-1", sub + "-2" })
            Db.Exec("insert into Lt_source_data(classid,source_title,tech_lang,operation_os,source_image1,source_image2,imageid) values(@p0,@p1,'0','0','','',0)", subId, t);
        string id = Db.Scalar("select sourceid from Lt_source_data where source_title=@p0", sub + "-2");

        // Both generators must answer with "success." before the html files are read.
        Assert.Contains("success.", web.Get("admin/mksourcehtml.aspx"));
        Assert.Contains("success.", web.Get("admin/mksourcepage.aspx"));
        foreach (var (file, from) in new[] { ("source_" + id, "source"), ("sources_1", "sources"), ("source_catalog_" + topId + "_1", "source_catalog"), ("source_class_" + subId + "_1", "source_class") })
            Assert.True(web.Get("html/" + file + ".html").Contains(sub + "-2") != SentAway("publish/" + from + ".aspx"), file);
    }
}
