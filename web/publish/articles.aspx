<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_articles" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<div><%= ArticleClass("", 10, 10, "<br />") %></div>
<div><%= ArticleList1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("articles.aspx") %></div>
</body>
</html>
