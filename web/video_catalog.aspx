<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_video_catalog" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[5] %>" />
</head>
<body>
<div><%= VideoClass(5, "<br />") %></div>
<div><%= VideoList1(100, 120, 90) %></div>
<div><asp:Literal ID="ProductsPageLink" runat="server" /></div>
<div><%= NewsPro1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("video_catalog.aspx") %></div>
</body>
</html>
