<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_photo_class" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<div><%= PhotoClass(5, "<br />") %></div>
<div><%= PhotoList3(100, 120, 90) %></div>
<div><asp:Literal ID="ProductsPageLink" runat="server" /></div>
<div><%= NewsPro1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("photo_class.aspx") %></div>
</body>
</html>
