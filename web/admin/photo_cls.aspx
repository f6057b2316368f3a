<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_photo_cls" %>
<html>
<head><title><%= pageWords[4] %></title></head>
<body>
<asp:Label ID="Class_Label" runat="server" />
</body>
</html>
