<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_setcolum" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[2] %> <asp:DropDownList ID="catalogid" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="colum_text" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="colum_name" runat="server" /></p>
<p><%= pageWords[5] %> <asp:DropDownList ID="colum_type" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="colum_order" runat="server" /></p>
<p><%= pageWords[7] %> <asp:DropDownList ID="colum_state" runat="server" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><asp:Button ID="sub_button" runat="server" Text="Save" OnCommand="DordatoAction" /></p>
<p><%= pageWords[9] %></p>
<asp:Label ID="ShowColumData" runat="server" />
</form>
</body>
</html>
