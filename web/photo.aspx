<%@ Page Language="C#" AutoEventWireup="true" Inherits="photo" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[3] %>" />
<meta name="description" content="<%= WebPageKeyWords[4] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><asp:Literal ID="PhotoTitle" runat="server" /></h1>
<p><asp:Literal ID="PhotoLarge" runat="server" /></p>
<div><asp:Literal ID="PhotoText" runat="server" /></div>
<div><asp:Literal ID="EfectImagesData" runat="server" /></div>
<h4><%= pageWords[3] %></h4>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<form method="post" action="/getinfo.aspx?action=phorply">
<input type="hidden" name="photoid" value="<%= photoid %>" />
<p>Name <input name="username" /></p>
<p>Contact <input name="contact" /></p>
<p><textarea name="html_content"></textarea></p>
<p>Code <input name="confirm_data" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><input type="submit" value="Send" /></p>
</form>
<div><%= pageWords[4] %> <%= PhotoList1Col("", "", 10) %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("photo.aspx") %></div>
</body>
</html>
