<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_keylink" %>
<html>
<head><title><%= pageWords[8] %></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="ShowColumData" runat="server" />
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><%= pageWords[1] %> <asp:TextBox ID="keywords" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="keyorder" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="keylink" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnCommand="DordatoAction" /></p>
</form>
</body>
</html>
