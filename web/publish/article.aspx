<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_article" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><%= PageDatas != null ? PageDatas[2] : "" %></h1>
<div><%= articleContent %></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h2><%= pageWords[3] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("article.aspx") %></div>
</body>
</html>
