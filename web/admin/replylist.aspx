<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.admin_replylist" %>
<html>
<head><title><%= pageWords[5] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<asp:Label ID="LiteralPageText" runat="server" />
<p><asp:Label ID="page_links" runat="server" /></p>
<p><asp:Label ID="Copy_right_html" runat="server" /></p>
</form>
</body>
</html>
