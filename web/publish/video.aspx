<%@ Page Language="C#" AutoEventWireup="true" Inherits="publish_video" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" />
</head>
<body>
<h1><asp:Literal ID="WebTitle" runat="server" /></h1>
<div><asp:Literal ID="WebPlayer" runat="server" /></div>
<div><asp:Literal ID="WebContent" runat="server" /></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h2><%= pageWords[3] %></h2>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<h2><%= pageWords[4] %></h2>
<div><%= VideoPicText("", "", 120, 90, 4, 10, 4, "<br />") %></div>
<div><asp:Literal ID="WebCopyRight" runat="server" /></div>
<div><%= getPageAdv("video.aspx") %></div>
</body>
</html>
