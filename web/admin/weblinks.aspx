<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_weblinks" %>
<html>
<head><title><%= pageWords[9] %></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="links_Label" runat="server" />
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<asp:HiddenField ID="Hiddenid" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><%= pageWords[1] %> <asp:TextBox ID="links_title" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="links_url" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="links_order" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="links_width" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="links_height" runat="server" /></p>
<p><%= pageWords[6] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
