<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_logout" %>
<html>
<body>
<p>You are signed out. <a href="login.aspx">Sign in again</a></p>
</body>
</html>
