<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_source" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><%= PageDatas != null ? PageDatas[2] : "" %></h1>
<p><%= tech_lang_ %></p>
<p><%= operation_os_ %></p>
<p><asp:Literal ID="sourceDownfile" runat="server" /></p>
<div><%= SourceContent %></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h2><%= pageWords[4] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("source.aspx") %></div>
</body>
</html>
