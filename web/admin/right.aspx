<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_right" %>
<html>
<body>
<p>Administration. Choose a task from the menu.</p>
</body>
</html>
