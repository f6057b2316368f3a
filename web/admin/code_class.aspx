<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_code_class" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<h3><%= pageWords[1] %></h3>
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><%= pageWords[3] %> <asp:TextBox ID="product_type" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="product_typeorder" runat="server" /></p>
<p><asp:Button ID="sub_button" runat="server" Text="Save" OnCommand="DordatoAction" /> <asp:Label ID="ShowLabel" runat="server" /></p>
<asp:Label ID="ShowColumData" runat="server" />
</form>
</body>
</html>
