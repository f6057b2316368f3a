<%@ Page Language="C#" AutoEventWireup="true" Inherits="title" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<h1><asp:Literal ID="BbsTitle" runat="server" /></h1>
<p><asp:Literal ID="BbsUser" runat="server" /></p>
<div><asp:Literal ID="BbsText" runat="server" /></div>
<p><asp:Literal ID="FileLink" runat="server" /></p>
<h4><%= pageWords[5] %></h4>
<div><asp:Literal ID="LiteralComments" runat="server" /></div>
<form method="post" action="/getinfo.aspx?action=tilerply">
<input type="hidden" name="bbsid" value="<%= bbsid %>" />
<p><%= pageWords[1] %> <input name="username" value="<%= user_name_ %>" /></p>
<p><%= pageWords[2] %> <input name="user_telephone" value="<%= user_telephone_ %>" /></p>
<p>QQ <input name="user_qq" value="<%= user_qq_ %>" /></p>
<p>E-mail <input name="user_email" value="<%= user_email_ %>" /></p>
<p><textarea name="Lt_content"></textarea></p>
<p>Code <input name="confirm_data" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><input type="submit" value="Send" /></p>
</form>
<div><%= pageWords[6] %> <%= BbsList1Col("", "", 10) %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("title.aspx") %></div>
</body>
</html>
