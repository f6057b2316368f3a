<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.admin_floatadv" %>
<html>
<head><title><%= pageWords[13] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="float_Width" runat="server" /> <%= pageWords[5] %> <asp:TextBox ID="float_Height" runat="server" /> <%= pageWords[6] %> <asp:TextBox ID="text_Height" runat="server" /> <asp:Button ID="Button2" runat="server" Text="Publish" OnClick="Button2_Click" /></p>
<asp:Label ID="links_Label" runat="server" />
<asp:HiddenField ID="Hiddenid" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><%= pageWords[1] %> <asp:TextBox ID="links_title" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="links_url" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="links_order" runat="server" /></p>
<p><%= pageWords[12] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
