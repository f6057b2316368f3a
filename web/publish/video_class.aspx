<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_video_class" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[5] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<div><%= VideoClass(5, "<br />") %></div>
<div><%= VideoList1(100, 120, 90) %></div>
<div><asp:Literal ID="ProductsPageLink" runat="server" /></div>
<div><%= NewsPro1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("video_class.aspx") %></div>
</body>
</html>
