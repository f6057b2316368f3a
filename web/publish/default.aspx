<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_default" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form method="post" action="/searched.aspx"><input name="keywords" /> <input type="submit" value="Search" /></form>
<div><%= NewsPicText("", "", 120, 90, 4, 10, 4, "<br />") %></div>
<div><%= NewsList1Col("", "", 10, 120) %></div>
<div><%= AriticleList2Col("", "", 10, 5, "<br />") %></div>
<div><%= Product4Col("", "", 120, 90, 8, 4, "<br />") %></div>
<div><%= Source3Col("", 120, 90, 6, 3, "<br />") %></div>
<div><%= bbsList2Col("", "", 10, 5, "<br />") %></div>
<div><%= YQLinks(88, 31, 0, "", "") %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("default.aspx") %></div>
<div><%= getAdv("home") %></div>
<%= FloatFlash() %>
</body>
</html>
