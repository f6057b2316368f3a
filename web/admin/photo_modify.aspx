<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_photo_modify" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[2] %> <asp:DropDownList ID="classid" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="photo_title" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="page_title" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="page_keywords" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="page_description" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="photo_url" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="photo_from" runat="server" /></p>
<p><%= pageWords[9] %> <textarea onchange="document.getElementById('Lt_content').value=this.value"><%= Server.HtmlEncode(Lt_content.Value) %></textarea></p>
<input type="hidden" id="Lt_content" runat="server" />
<asp:HiddenField ID="photo_image1_" runat="server" />
<asp:HiddenField ID="photo_image2_" runat="server" />
<asp:HiddenField ID="Hiddenid" runat="server" />
<p><%= pageWords[10] %> <asp:FileUpload ID="File1" runat="server" /></p>
<p><%= pageWords[11] %> <asp:FileUpload ID="File2" runat="server" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
<p><%= pageWords[12] %></p>
<iframe src="upload_images1.aspx?id=<%= imageid %>" width="600" height="400"></iframe>
</body>
</html>
