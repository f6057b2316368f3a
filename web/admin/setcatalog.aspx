<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_setcatalog" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[2] %> <asp:DropDownList ID="parentid" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="class_name" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="class_order" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="file_name" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="file_url" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="class_title" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="class_keywords" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="class_description" runat="server" /></p>
<p><%= pageWords[10] %> <input type="file" name="image1" /> <input type="file" name="image2" /></p>
<p><%= pageWords[11] %> <input type="hidden" id="Lt_content" runat="server" /></p>
<input type="hidden" name="product_last_large" id="product_last_large" value="" />
<asp:HiddenField ID="catalogid" runat="server" /><asp:HiddenField ID="classid_" runat="server" /><asp:HiddenField ID="class_image1_" runat="server" /><asp:HiddenField ID="class_image2_" runat="server" /><asp:HiddenField ID="class_images_" runat="server" />
<p><asp:Button ID="sub_button" runat="server" Text="Save" OnCommand="DordatoAction" /></p>
<p><%= pageWords[12] %></p>
<asp:Label ID="Class_Label" runat="server" />
<p><asp:Label ID="Copy_right_html" runat="server" /></p>
</form>
</body>
</html>
