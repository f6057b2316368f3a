<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_catalog" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[5] %>" />
</head>
<body>
<div><%= ProductClass(4, "<br />") %></div>
<div><%= ProductList2(100, 120, 90) %></div>
<div><asp:Literal ID="ProductsPgeLink" runat="server" /></div>
<div><%= NewsPro1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("catalog.aspx") %></div>
</body>
</html>
