-- Site database (SQL Server, T-SQL). Batches are separated by lines holding only GO.
CREATE TABLE Lt_administrator (userid int IDENTITY(1,1) PRIMARY KEY, user_account nvarchar(50) NULL, user_password nvarchar(50) NULL, groupid int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_article_class (classid int IDENTITY(1,1) PRIMARY KEY, parentid int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, class_order int NOT NULL DEFAULT 0, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_ico nvarchar(255) NULL, class_remark ntext NULL)
GO
-- column order is read by position through Lt_article_data_view
CREATE TABLE Lt_article_data (articleid int IDENTITY(1,1) PRIMARY KEY, classid int NOT NULL DEFAULT 0, article_title nvarchar(255) NULL, image_title int NOT NULL DEFAULT 0, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, article_url nvarchar(255) NULL, article_from nvarchar(255) NULL, article_content ntext NULL, article_image1 nvarchar(255) NULL, article_image2 nvarchar(255) NULL, imageid bigint NOT NULL DEFAULT 0, article_time datetime NULL DEFAULT GETDATE())
GO
CREATE TABLE Lt_article_comments (id int IDENTITY(1,1) PRIMARY KEY, articleid int NOT NULL DEFAULT 0, username nvarchar(100) NULL, contact nvarchar(255) NULL, comments ntext NULL, comments_time datetime NULL)
GO
CREATE TABLE Lt_bbs_class (classid int IDENTITY(1,1) PRIMARY KEY, parentid int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, class_order int NOT NULL DEFAULT 0, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_ico nvarchar(255) NULL, class_remark ntext NULL)
GO
CREATE TABLE Lt_bbs_data (bbsid int IDENTITY(1,1) PRIMARY KEY, classid int NOT NULL DEFAULT 0, bbs_title nvarchar(255) NULL, bbs_tag nvarchar(255) NULL, userid int NOT NULL DEFAULT 0, user_name nvarchar(100) NULL, user_telephone nvarchar(100) NULL, user_qq nvarchar(100) NULL, user_email nvarchar(255) NULL, bbs_content ntext NULL, bbs_file nvarchar(255) NULL, bbs_time datetime NULL, bbs_hits int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_bbs_comments (id int IDENTITY(1,1) PRIMARY KEY, bbsid int NOT NULL DEFAULT 0, userid int NOT NULL DEFAULT 0, user_name nvarchar(100) NULL, user_telephone nvarchar(100) NULL, user_qq nvarchar(100) NULL, user_email nvarchar(255) NULL, comments ntext NULL, comments_time datetime NULL)
GO
CREATE TABLE Lt_catalog (catalogid int NOT NULL PRIMARY KEY, catalog_name nvarchar(100) NULL, catalog_order float NOT NULL DEFAULT 0, catalog_title nvarchar(255) NULL, catalog_keywords nvarchar(1000) NULL, catalog_description nvarchar(1000) NULL, catalog_text ntext NULL, catalog_image1 nvarchar(255) NULL, catalog_image2 nvarchar(255) NULL, catalog_images ntext NULL)
GO
CREATE TABLE Lt_catalog_class (classid int IDENTITY(1,1) PRIMARY KEY, catalogid int NOT NULL DEFAULT 0, parentid int NOT NULL DEFAULT 0, class_order int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, file_name nvarchar(255) NULL, file_url nvarchar(255) NULL, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_content ntext NULL, class_image1 nvarchar(255) NULL, class_image2 nvarchar(255) NULL, class_images ntext NULL)
GO
CREATE TABLE Lt_catalog_colum (colid int IDENTITY(1,1) PRIMARY KEY, catalogid int NOT NULL DEFAULT 0, colum_text nvarchar(100) NULL, colum_name nvarchar(100) NULL, colum_type nvarchar(50) NULL, colum_order float NOT NULL DEFAULT 0, colum_state int NOT NULL DEFAULT 0, colum_js nvarchar(1000) NULL, colum_isdef int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_code_class (ptypeid int NOT NULL PRIMARY KEY, product_typeorder int NOT NULL DEFAULT 0, product_type nvarchar(100) NULL)
GO
CREATE TABLE Lt_copyright (copyright ntext NULL)
GO
CREATE TABLE Lt_floatadvs (linkid int IDENTITY(1,1) PRIMARY KEY, links_order int NOT NULL DEFAULT 0, links_title nvarchar(255) NULL, links_url nvarchar(255) NULL, links_file nvarchar(255) NULL)
GO
CREATE TABLE Lt_free_code (codeid int IDENTITY(1,1) PRIMARY KEY, userid int NOT NULL DEFAULT 0, code_title nvarchar(255) NULL, tech_lang nvarchar(1000) NULL, operation_os nvarchar(1000) NULL, code_time int NOT NULL DEFAULT 0, code_money int NOT NULL DEFAULT 0, code_exp nvarchar(1000) NULL, code_remark ntext NULL, code_file nvarchar(255) NULL, user_name nvarchar(100) NULL, user_telephone nvarchar(100) NULL, user_qq nvarchar(100) NULL, user_email nvarchar(255) NULL, code_now datetime NULL, code_confirm int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_keylinks (keyid int IDENTITY(1,1) PRIMARY KEY, keyorder int NOT NULL DEFAULT 0, keywords nvarchar(255) NULL, keylink nvarchar(255) NULL)
GO
CREATE TABLE Lt_object_code (codeid int IDENTITY(1,1) PRIMARY KEY, userid int NOT NULL DEFAULT 0, code_title nvarchar(255) NULL, tech_lang nvarchar(1000) NULL, operation_os nvarchar(1000) NULL, code_time int NOT NULL DEFAULT 0, code_money int NOT NULL DEFAULT 0, code_exp nvarchar(1000) NULL, code_remark ntext NULL, code_file nvarchar(255) NULL, user_name nvarchar(100) NULL, user_telephone nvarchar(100) NULL, user_qq nvarchar(100) NULL, user_email nvarchar(255) NULL, code_now datetime NULL, code_confirm int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_operation_class (systemid int NOT NULL PRIMARY KEY, system_typeorder int NOT NULL DEFAULT 0, system_type nvarchar(100) NULL)
GO
CREATE TABLE Lt_orders_data (orderid int IDENTITY(1,1) PRIMARY KEY, sessionid bigint NOT NULL DEFAULT 0, total_price float NOT NULL DEFAULT 0, userid int NOT NULL DEFAULT 0, user_name nvarchar(100) NULL, user_telephone nvarchar(100) NULL, user_address nvarchar(255) NULL, user_zipcode nvarchar(50) NULL, user_email nvarchar(255) NULL, user_remark ntext NULL, order_time datetime NULL DEFAULT GETDATE(), delid int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_orders_list (id int IDENTITY(1,1) PRIMARY KEY, sessionid bigint NOT NULL DEFAULT 0, productid int NOT NULL DEFAULT 0, product_name nvarchar(255) NULL, price float NOT NULL DEFAULT 0, amount int NOT NULL DEFAULT 0, subtotal float NOT NULL DEFAULT 0, confirmid int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_page_advs (advid int IDENTITY(1,1) PRIMARY KEY, adv_page nvarchar(255) NULL, adv_words nvarchar(255) NULL, adv_link nvarchar(255) NULL, adv_file nvarchar(255) NULL, adv_code ntext NULL)
GO
CREATE TABLE Lt_photo_data (photoid int IDENTITY(1,1) PRIMARY KEY, classid int NOT NULL DEFAULT 0, photo_title nvarchar(255) NULL, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, photo_url nvarchar(255) NULL, photo_from nvarchar(255) NULL, photo_content ntext NULL, photo_image1 nvarchar(255) NULL, photo_image2 nvarchar(255) NULL, imageid bigint NOT NULL DEFAULT 0, photo_time datetime NULL DEFAULT GETDATE())
GO
CREATE TABLE Lt_photo_type (ptypeid int NOT NULL PRIMARY KEY, photo_typeorder int NOT NULL DEFAULT 0, photo_type nvarchar(100) NULL)
GO
CREATE TABLE Lt_photo_comments (id int IDENTITY(1,1) PRIMARY KEY, photoid int NOT NULL DEFAULT 0, username nvarchar(100) NULL, contact nvarchar(255) NULL, comments ntext NULL, comments_time datetime NULL)
GO
CREATE TABLE Lt_product_comments (id int IDENTITY(1,1) PRIMARY KEY, productid int NOT NULL DEFAULT 0, username nvarchar(100) NULL, contact nvarchar(255) NULL, comments ntext NULL, comments_time datetime NULL)
GO
CREATE TABLE Lt_source_comments (id int IDENTITY(1,1) PRIMARY KEY, sourceid int NOT NULL DEFAULT 0, username nvarchar(100) NULL, contact nvarchar(255) NULL, comments ntext NULL, comments_time datetime NULL)
GO
CREATE TABLE Lt_video_comments (id int IDENTITY(1,1) PRIMARY KEY, sourceid int NOT NULL DEFAULT 0, username nvarchar(100) NULL, contact nvarchar(255) NULL, comments ntext NULL, comments_time datetime NULL)
GO
CREATE TABLE Lt_product_type (ptypeid int NOT NULL PRIMARY KEY, product_typeorder int NOT NULL DEFAULT 0, product_type nvarchar(100) NULL)
GO
-- fixed columns plus the colum_isdef=1 columns that webcatalog registers for every catalog
CREATE TABLE Lt_products (productid int NOT NULL PRIMARY KEY, ptypeid int NOT NULL DEFAULT 0, classid int NOT NULL DEFAULT 0, product_name nvarchar(255) NULL, product_no nvarchar(100) NULL, tags_title nvarchar(255) NULL, tags_keywords nvarchar(1000) NULL, tags_description nvarchar(1000) NULL, product_price1 float NOT NULL DEFAULT 0, product_price2 float NOT NULL DEFAULT 0, product_order float NOT NULL DEFAULT 0, product_remark ntext NULL, product_pices ntext NULL, product_images ntext NULL, product_uptime datetime NULL, product_hits int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_productslist (colid int NOT NULL DEFAULT 0, productid int NOT NULL DEFAULT 0, colum_order float NOT NULL DEFAULT 0, colum_text nvarchar(100) NULL, colum_name nvarchar(100) NULL, colum_type nvarchar(50) NULL, colum_data ntext NULL)
GO
CREATE TABLE Lt_site_advs (advid int IDENTITY(1,1) PRIMARY KEY, adv_page nvarchar(255) NULL, adv_words nvarchar(255) NULL, adv_link nvarchar(255) NULL, adv_file nvarchar(255) NULL, adv_width int NOT NULL DEFAULT 0, adv_height int NOT NULL DEFAULT 0, adv_code ntext NULL)
GO
CREATE TABLE Lt_source_class (classid int IDENTITY(1,1) PRIMARY KEY, parentid int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, class_order int NOT NULL DEFAULT 0, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_ico nvarchar(255) NULL, class_remark ntext NULL)
GO
-- column order is read by position (Return_Array on select * from Lt_source_data)
CREATE TABLE Lt_source_data (sourceid int IDENTITY(1,1) PRIMARY KEY, classid int NOT NULL DEFAULT 0, source_title nvarchar(255) NULL, tech_lang nvarchar(1000) NULL, operation_os nvarchar(1000) NULL, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, source_url nvarchar(255) NULL, source_from nvarchar(255) NULL, source_content ntext NULL, source_image1 nvarchar(255) NULL, source_image2 nvarchar(255) NULL, imageid bigint NOT NULL DEFAULT 0, source_time datetime NULL DEFAULT GETDATE())
GO
CREATE TABLE Lt_stmpserver (send_stmpserver nvarchar(255) NULL, send_address nvarchar(255) NULL, send_password nvarchar(255) NULL, send_port int NULL)
GO
CREATE TABLE Lt_sys_config (id int IDENTITY(1,1) PRIMARY KEY, html int NOT NULL DEFAULT 1, user_say int NOT NULL DEFAULT 0, thecart int NOT NULL DEFAULT 0, subtitle int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_upload_image (id int IDENTITY(1,1) PRIMARY KEY, imageid bigint NOT NULL DEFAULT 0, image_path nvarchar(255) NULL, confirmid int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_upphoto_image (id int IDENTITY(1,1) PRIMARY KEY, imageid bigint NOT NULL DEFAULT 0, image_text nvarchar(255) NULL, image_path nvarchar(255) NULL, confirmid int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_user_center (userid int IDENTITY(1,1) PRIMARY KEY, user_name nvarchar(100) NULL, user_password nvarchar(50) NULL, user_telephone nvarchar(100) NULL, user_email nvarchar(255) NULL, user_qq nvarchar(100) NULL, user_http nvarchar(255) NULL, user_remark ntext NULL, user_photo nvarchar(255) NULL, user_regtime datetime NULL, user_lastlogin datetime NULL)
GO
CREATE TABLE Lt_user_say (id int IDENTITY(1,1) PRIMARY KEY, say_title nvarchar(255) NULL, say_remark ntext NULL, userid int NOT NULL DEFAULT 0, say_user nvarchar(100) NULL, say_telephone nvarchar(100) NULL, say_qq nvarchar(100) NULL, say_email nvarchar(255) NULL, say_file nvarchar(255) NULL, say_time datetime NULL DEFAULT GETDATE())
GO
CREATE TABLE Lt_video_class (classid int IDENTITY(1,1) PRIMARY KEY, parentid int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, class_order int NOT NULL DEFAULT 0, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_ico nvarchar(255) NULL, class_remark ntext NULL)
GO
CREATE TABLE Lt_video_data (sourceid int IDENTITY(1,1) PRIMARY KEY, classid int NOT NULL DEFAULT 0, source_title nvarchar(255) NULL, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, source_url nvarchar(255) NULL, source_from nvarchar(255) NULL, source_content ntext NULL, source_image1 nvarchar(255) NULL, source_image2 nvarchar(255) NULL, imageid bigint NOT NULL DEFAULT 0, source_time datetime NULL DEFAULT GETDATE())
GO
-- columns 1 to 6 are read by position
CREATE TABLE Lt_web_keywords (id int IDENTITY(1,1) PRIMARY KEY, page_title nvarchar(255) NULL, page_author nvarchar(255) NULL, page_copyright nvarchar(255) NULL, page_description nvarchar(1000) NULL, page_keywords nvarchar(1000) NULL, page_classification nvarchar(255) NULL)
GO
CREATE TABLE Lt_webadvs (linkid int IDENTITY(1,1) PRIMARY KEY, links_order int NOT NULL DEFAULT 0, links_title nvarchar(255) NULL, links_url nvarchar(255) NULL, links_file nvarchar(255) NULL, links_width int NOT NULL DEFAULT 0, links_height int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_weblinks (linkid int IDENTITY(1,1) PRIMARY KEY, links_order int NOT NULL DEFAULT 0, links_title nvarchar(255) NULL, links_url nvarchar(255) NULL, links_file nvarchar(255) NULL, links_width int NOT NULL DEFAULT 0, links_height int NOT NULL DEFAULT 0)
GO
CREATE TABLE Lt_webnotice (webnotice ntext NULL)
GO
CREATE TABLE Lt_webrtopnotice (webnotice ntext NULL)
GO
CREATE TABLE Lt_website (classid int IDENTITY(1,1) PRIMARY KEY, parentid int NOT NULL DEFAULT 0, class_order int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, file_name nvarchar(255) NULL, file_name1 nvarchar(255) NULL, file_url nvarchar(255) NULL, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_content ntext NULL, class_image1 nvarchar(255) NULL)
GO
CREATE TABLE Lt_website_bak (classid int IDENTITY(1,1) PRIMARY KEY, parentid int NOT NULL DEFAULT 0, class_order int NOT NULL DEFAULT 0, class_name nvarchar(100) NULL, file_name nvarchar(255) NULL, file_name1 nvarchar(255) NULL, file_url nvarchar(255) NULL, page_title nvarchar(255) NULL, page_keywords nvarchar(1000) NULL, page_description nvarchar(1000) NULL, class_content ntext NULL, class_image1 nvarchar(255) NULL)
GO
CREATE VIEW Lt_article_data_view AS SELECT a.*, c.class_name FROM Lt_article_data a LEFT JOIN Lt_article_class c ON c.classid = a.classid
GO
CREATE VIEW Lt_products_view AS SELECT p.*, c.catalogid FROM Lt_products p LEFT JOIN Lt_catalog_class c ON c.classid = p.classid
GO
CREATE VIEW Lt_source_data_view AS SELECT s.*, c.class_name FROM Lt_source_data s LEFT JOIN Lt_source_class c ON c.classid = s.classid
GO
-- explicit list: publish_video reads 15 columns by position (3 to 12 used), with class_name third
CREATE VIEW Lt_video_data_view AS SELECT v.sourceid, v.classid, c.class_name, v.source_title, v.page_title, v.page_keywords, v.page_description, v.source_url, v.source_from, v.source_content, v.source_image1, v.source_image2, v.imageid, v.source_time, c.class_ico FROM Lt_video_data v LEFT JOIN Lt_video_class c ON c.classid = v.classid
GO
CREATE VIEW Lt_images_list AS SELECT id, imageid, image_path, confirmid FROM Lt_upload_image
GO
CREATE PROCEDURE prodcu_PageList
    @PageNo int,
    @PageSize int,
    @TbName nvarchar(100),
    @Tbid nvarchar(50),
    @Where nvarchar(2000)
AS
BEGIN
    DECLARE @sql nvarchar(4000)
    IF @PageNo < 1 SET @PageNo = 1
    IF @Where = ''
        SET @sql = CONCAT('select top ', @PageSize, ' * from ', @TbName, ' where ', @Tbid, ' not in (select top ', (@PageNo - 1) * @PageSize, ' ', @Tbid, ' from ', @TbName, ' order by ', @Tbid, ' desc) order by ', @Tbid, ' desc')
    ELSE
        SET @sql = CONCAT('select top ', @PageSize, ' * from ', @TbName, ' where (', @Where, ') and ', @Tbid, ' not in (select top ', (@PageNo - 1) * @PageSize, ' ', @Tbid, ' from ', @TbName, ' where ', @Where, ' order by ', @Tbid, ' desc) order by ', @Tbid, ' desc')
    EXEC (@sql)
END
GO
CREATE PROCEDURE max_imageID
    @getID bigint OUTPUT
AS
BEGIN
    SELECT @getID = ISNULL(MAX(imageid), 0) + 1 FROM (SELECT imageid FROM Lt_upload_image UNION ALL SELECT imageid FROM Lt_upphoto_image UNION ALL SELECT imageid FROM Lt_article_data UNION ALL SELECT imageid FROM Lt_video_data UNION ALL SELECT imageid FROM Lt_source_data UNION ALL SELECT imageid FROM Lt_photo_data) AS t
END
GO
-- gets id 1, which sysconfig updates
INSERT INTO Lt_sys_config (html, user_say, thecart, subtitle) VALUES (1, 0, 0, 0)
GO
INSERT INTO Lt_web_keywords (page_title, page_author, page_copyright, page_description, page_keywords, page_classification) VALUES (N'Site', N'Admin', N'Copyright', N'Site description', N'site', N'General')
GO
INSERT INTO Lt_copyright (copyright) VALUES (N'Copyright')
GO
INSERT INTO Lt_webnotice (webnotice) VALUES (N'')
GO
INSERT INTO Lt_webrtopnotice (webnotice) VALUES (N'')
GO
-- password admin, stored as SysClass.Md5(password, 32): lower-case MD5 hex
INSERT INTO Lt_administrator (user_account, user_password, groupid) VALUES (N'admin', N'21232f297a57a5a743894a0e4a801fc3', 0)
GO
