<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_title" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<h1><asp:Literal ID="BbsTitle" runat="server" /></h1>
<p><asp:Literal ID="BbsUser" runat="server" /></p>
<p><asp:Literal ID="FileLink" runat="server" /></p>
<div><asp:Literal ID="BbsText" runat="server" /></div>
<h2><%= pageWords[5] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<h2><%= pageWords[6] %></h2>
<div><%= BbsList1Col("", "", 10) %></div>
<h2><%= pageWords[7] %></h2>
<div><%= ArticleList1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("title.aspx") %></div>
</body>
</html>
