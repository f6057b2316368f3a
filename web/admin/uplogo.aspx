<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_uplogo" %>
<html>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p><img src="../images/logo.gif" alt="Logo" /></p>
<p>New logo (.gif, under 80,000 bytes) <input type="file" name="logo" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Upload" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
