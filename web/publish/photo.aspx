<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_photo" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[3] %>" />
<meta name="description" content="<%= WebPageKeyWords[4] %>" />
</head>
<body>
<h1><asp:Literal ID="PhotoTitle" runat="server" /></h1>
<div><asp:Literal ID="PhotoLarge" runat="server" /></div>
<div><asp:Literal ID="PhotoText" runat="server" /></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h2><%= pageWords[3] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<h2><%= pageWords[4] %></h2>
<div><%= PhotoList1Col("", "", 10) %></div>
<h2><%= pageWords[5] %></h2>
<div><%= ArticleList1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("photo.aspx") %></div>
</body>
</html>
