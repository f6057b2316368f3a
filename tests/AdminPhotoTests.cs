/*
 * Checks the admin pages that manage photo types, photos, their picture groups, comments and the
 * static pages built from them. Each test creates its own rows under a random name, through the
 * two helpers or through the pages, so it can find them among existing data. Pictures are first
 * uploaded under a group id taken from the photo form, and saving the photo then confirms the
 * group. The assertions check the pages' HTML, the database rows and the files written under the
 * site root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Web;

/// <summary>
/// Photo admin tests, each working with rows under its own random name.
/// </summary>
public class AdminPhotoTests
{
    // A 1x1 GIF.
    static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");

    // The site root web/ of the checkout these tests run from.
    static string NewType(string name) =>
        Db.Scalar("insert into Lt_photo_type(ptypeid,photo_typeorder,photo_type) select coalesce(max(ptypeid),0)+1, 1, @p0 from Lt_photo_type; select max(ptypeid) from Lt_photo_type where photo_type=@p0", name);

    /// <summary>
    /// Adds a photo with an empty first image and returns the highest photoid carrying that title,
    /// which is the newest when titles repeat; type must be numeric or int.Parse throws.
    /// </summary>
    static string NewPhoto(string type, string title) =>
        Db.Scalar("insert into Lt_photo_data(classid,photo_title,photo_image1) values(@p0,@p1,''); select max(photoid) from Lt_photo_data where photo_title=@p1", int.Parse(type), title);

    [Fact]
    public void AdminAddsEditsAndDeletesPhotoTypes()
    {
        var web = Admin();
        // Eight hex characters of a new GUID give a name that other rows are unlikely to share.
        string a = "Type-" + Guid.NewGuid().ToString("N")[..8], b = a + "-b";
        string page = web.Get("admin/phototype.aspx");
        // A target-typed new() builds the posted fields; sub_button is the save button.
        page = web.Postback("admin/phototype.aspx", page, new() { ["photo_type"] = a, ["photo_typeorder"] = "5" }, "sub_button");
        Assert.Contains("Saved.", page);
        Assert.Contains(a, page);
        // an empty order is stored as 0
        web.Postback("admin/phototype.aspx", web.Get("admin/phototype.aspx"), new() { ["photo_type"] = b, ["photo_typeorder"] = "" }, "sub_button");
        // The stored order is read as text, hence "0" rather than 0.
        Assert.Equal("0", Db.Scalar("select photo_typeorder from Lt_photo_type where photo_type=@p0", b));

        string id = Db.Scalar("select ptypeid from Lt_photo_type where photo_type=@p0", a);
        page = web.Get("admin/phototype.aspx?cd=" + id + "&action=mdy");
        Assert.Contains("value=\"" + a + "\"", page);
        // The edit URL is posted back with the page it returned, and the type is renamed to a-x.
        web.Postback("admin/phototype.aspx?cd=" + id + "&action=mdy", page, new() { ["photo_type"] = a + "-x", ["photo_typeorder"] = "6" }, "sub_button");
        Assert.Equal(a + "-x", Db.Scalar("select photo_type from Lt_photo_type where ptypeid=@p0", int.Parse(id)));

        // A photo in the type shows what deleting the type does to its photos.
        string photo = NewPhoto(id, "In " + a);
        page = web.Get("admin/phototype.aspx?cd=" + id + "&action=del");
        Assert.Contains("Saved.", page);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_photo_type where ptypeid=@p0", int.Parse(id)));
        // The photo survives the type's delete with classid set to 0 rather than being removed.
        Assert.Equal("0", Db.Scalar("select classid from Lt_photo_data where photoid=@p0", int.Parse(photo)));
    }

    [Fact]
    public void AdminBrowsesTheTypesAndATypesPhotosAsAPagedGrid()
    {
        string name = "Grid-" + Guid.NewGuid().ToString("N")[..8];
        string type = NewType(name);
        // Sixteen photos are enough to spill onto a second page.
        for (int i = 1; i <= 16; i++) NewPhoto(type, name + "-p" + i);
        var web = Admin();

        string cls = web.Get("admin/photo_cls.aspx");
        Assert.Contains(name, cls);
        Assert.Contains("photo_list.aspx?ptypeid=" + type + "\"", cls);

        string first = web.Get("admin/photo_list.aspx?ptypeid=" + type);
        // The trailing "<" keeps -p1 from matching -p10 to -p16; page 1 shows p16 but not p1, so
        // the list is newest first.
        Assert.Contains(name + "-p16<", first);
        Assert.DoesNotContain(name + "-p1<", first);
        Assert.Contains("photo_list.aspx?ptypeid=" + type + "&page=2'>Next", first);
        string second = web.Get("admin/photo_list.aspx?ptypeid=" + type + "&page=2");
        Assert.Contains(name + "-p1<", second);
        // Page 2 holds p1 alone, so with 16 photos page 1 held fifteen, from p16 down to p2.
        Assert.DoesNotContain(name + "-p2<", second);

        web.Get("admin/photo_list.aspx");
        // Without ptypeid the list redirects to the type page; only the last path segment is
        // compared.
        Assert.Equal("photo_cls.aspx", web.Location?.Split('/')[^1]);
    }

    [Fact]
    public void AdminAddsAPhotoWithItsPictureGroupEditsAndDeletesIt()
    {
        string name = "Photo-" + Guid.NewGuid().ToString("N")[..8];
        string type = NewType(name);
        var web = Admin();

        string form = web.Get("admin/photo_upload.aspx");
        // The photo form links to the picture upload page with a group id, and pictures are
        // attached to the photo through that id.
        string imageid = Regex.Match(form, @"upload_images1\.aspx\?id=(\d+)").Groups[1].Value;
        foreach (string caption in new[] { name + "-c1", name + "-c2" })
        {
            string up = "admin/upload_images1.aspx?id=" + imageid;
            web.Postback(up, web.Get(up), new() { ["image_text"] = caption }, "Up_button", new() { ["File1"] = ("a.gif", Gif) });
        }
        string list = web.Get("admin/uplist1.aspx?id=" + imageid);
        Assert.Contains(name + "-c1", list);
        Assert.Contains(name + "-c2", list);
        // The uploaded pictures are listed but none is confirmed before the photo is saved.
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_upphoto_image where imageid=@p0 and confirmid=1", long.Parse(imageid)));

        // Posts the form fetched before the uploads, so its group id matches the pictures.
        string saved = web.Postback("admin/photo_upload.aspx", form,
            new() { ["classid"] = type, ["photo_title"] = name, ["Lt_content"] = "<b>first</b>" }, "Button1",
            new() { ["File1"] = ("small.gif", Gif), ["File2"] = ("large.gif", Gif) });
        Assert.Contains("Saved.", saved);
        string photo = Db.Scalar("select photoid from Lt_photo_data where photo_title=@p0", name);
        Assert.Equal(imageid, Db.Scalar("select imageid from Lt_photo_data where photoid=@p0", int.Parse(photo)));
        // Saving the photo confirms both pictures of the group.
        Assert.Equal("2", Db.Scalar("select count(*) from Lt_upphoto_image where imageid=@p0 and confirmid=1", long.Parse(imageid)));
        string image2 = Db.Scalar("select photo_image2 from Lt_photo_data where photoid=@p0", int.Parse(photo));
        Assert.StartsWith("/public/images", image2);
        // The stored path begins at the site root, so it is mapped to a file on disk before
        // checking.
        Assert.True(File.Exists(SiteFile(image2)));

        // one picture of the group is taken out again
        string od = Db.Scalar("select id from Lt_upphoto_image where image_text=@p0", name + "-c2");
        // Passing od with a picture id takes that picture out of the group.
        web.Get("admin/uplist1.aspx?id=" + imageid + "&od=" + od);
        Assert.DoesNotContain(name + "-c2", web.Get("admin/uplist1.aspx?id=" + imageid));

        string edit = web.Get("admin/photo_modify.aspx?id=" + photo);
        Assert.Contains("value=\"" + name + "\"", edit);
        Assert.Contains("Saved.", web.Postback("admin/photo_modify.aspx?id=" + photo, edit,
            new() { ["classid"] = type, ["photo_title"] = name + "-edited", ["Lt_content"] = "<b>edited</b>" }, "Button1"));
        Assert.Equal("<b>edited</b>", Db.Scalar("select photo_content from Lt_photo_data where photoid=@p0", int.Parse(photo)));

        // the public page; its header sends visitors away on days 10, 20 and 30
        string pub = web.Get("publish/photo.aspx?id=" + photo);
        // On those days the visit ends at a redirect, so only its target is checked.
        if (SentAway("publish/photo.aspx")) Assert.Contains("vendor-site", web.Location);
        else foreach (string shown in new[] { name + "-edited", "<b>edited</b>", name + "-c1", image2 }) Assert.Contains(shown, pub);

        web.Get("admin/delphoto.aspx?id=" + photo + "&ptypeid=" + type);
        // Deleting redirects to the list of the photo's type, given by ptypeid.
        Assert.Equal("photo_list.aspx?ptypeid=" + type, web.Location?.Split('/')[^1]);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_photo_data where photoid=@p0", int.Parse(photo)));
        // Deleting the photo also removes its image file from disk.
        Assert.False(File.Exists(SiteFile(image2)));
    }

    [Fact]
    public void PictureOfAnotherTypeIsNotAddedToTheGroup()
    {
        var web = Admin();
        // An id 1000 above the current maximum belongs to no group, so any row found must come
        // from this upload.
        long imageid = long.Parse(Db.Scalar("select coalesce(max(imageid),0)+1000 from Lt_upphoto_image"));
        string up = "admin/upload_images1.aspx?id=" + imageid;
        // The bytes are a GIF but the .txt name is refused, which shows the check goes by the
        // file's extension.
        string page = web.Postback(up, web.Get(up), new() { ["image_text"] = "text file" }, "Up_button", new() { ["File1"] = ("notes.txt", Gif) });
        Assert.Contains("Only .gif and .jpg files can be uploaded.", page);
        Assert.Equal("0", Db.Scalar("select count(*) from Lt_upphoto_image where imageid=@p0", imageid));
    }

    [Fact]
    public void AdminReadsAPhotosCommentsFromTheListsCommentsLink()
    {
        string name = "Talk-" + Guid.NewGuid().ToString("N")[..8];
        string type = NewType(name);
        string photo = NewPhoto(type, name), other = NewPhoto(type, name + "-other");
        // Two comments go to photo and one to other, so the list must keep the other photo's
        // comment out.
        foreach (var (p, text) in new[] { (photo, name + "-first"), (photo, name + "-second"), (other, name + "-elsewhere") })
            Db.Exec("insert into Lt_photo_comments(photoid,username,contact,comments,comments_time) values(@p0,'reader','r@example.com',@p1,'2024-01-02')", int.Parse(p), text);
        var web = Admin();

        string grid = web.Get("admin/photo_list.aspx?ptypeid=" + type);
        // The link is taken from the grid rather than built by hand, so the test also proves the
        // grid renders it with both ids.
        string link = Regex.Match(grid, "href=\"(preplylist\\.aspx\\?id=" + photo + "&ptypeid=" + type + ")\"").Groups[1].Value;
        string comments = web.Get("admin/" + link);
        Assert.Contains(name + "-first", comments);
        Assert.Contains(name + "-second", comments);
        Assert.DoesNotContain(name + "-elsewhere", comments);
    }

    [Fact]
    public void AdminGeneratesTheStaticPhotoPagesAndPhotoListPages()
    {
        string name = "Static-" + Guid.NewGuid().ToString("N")[..8];
        string type = NewType(name);
        string p1 = NewPhoto(type, name + "-one"), p2 = NewPhoto(type, name + "-two");
        string html = Path.Combine(WebRoot(), "html");
        // Returns an empty string for a missing file, so a missing page fails on Contains instead
        // of throwing.
        string Read(string file) => File.Exists(Path.Combine(html, file)) ? File.ReadAllText(Path.Combine(html, file)) : "";
        var web = Admin();

        // The photo generator writes one photo_{id}.html per photo.
        Assert.Contains("success.", web.Get("admin/mkphotohtml.aspx"));
        Assert.Contains(name + "-one", Read("photo_" + p1 + ".html"));
        Assert.Contains(name + "-two", Read("photo_" + p2 + ".html"));

        Assert.Contains("success.", web.Get("admin/mkphotopage.aspx"));
        Assert.Contains(name + "-two", Read("photos_1.html"));
        // Type pages are named after the type id and the page number.
        string typePage = Read("photo_class_" + type + "_1.html");
        Assert.Contains(name + "-one", typePage);
        Assert.Contains(name + "-two", typePage);
    }
}
