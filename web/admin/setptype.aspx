<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_setptype" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="product_type" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="product_typeorder" runat="server" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><asp:Button ID="sub_button" runat="server" Text="Save" OnCommand="DordatoAction" /></p>
<asp:Label ID="ShowColumData" runat="server" />
</form>
</body>
</html>
