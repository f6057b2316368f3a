<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_article_class" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<div><%= ArticleClass2Col(10, "<br />") %></div>
<div><asp:Literal ID="ArticlePageLink" runat="server" /></div>
<div><%= ArticleList1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("article_class.aspx") %></div>
</body>
</html>
