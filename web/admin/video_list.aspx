<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_video_list" %>
<html>
<head><title></title></head>
<body>
<asp:Label ID="LiteralPageText" runat="server" />
<p><asp:Label ID="page_links" runat="server" /></p>
</body>
</html>
