<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_help" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<div><%= HelpClass2Col(1, 10, "<br />") %></div>
<div><%= ArticleList1Col("", "", 10, 120) %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("help.aspx") %></div>
</body>
</html>
