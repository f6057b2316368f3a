<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_source_cls" %>
<html>
<head><title></title></head>
<body>
<asp:Label ID="Class_Label" runat="server" />
</body>
</html>
