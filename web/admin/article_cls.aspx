<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_article_cls" %>
<html>
<body>
<asp:Label ID="Class_Label" runat="server" />
</body>
</html>
