<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_doinfo" %>
<html>
<body>
<p><%= errMsg %></p>
</body>
</html>
