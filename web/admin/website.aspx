<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_website" %>
<html>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<asp:Label ID="Class_Label" runat="server" />
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<asp:HiddenField ID="classid_" runat="server" />
<asp:HiddenField ID="class_image1_" runat="server" />
<p><%= pageWords[17] %> <asp:DropDownList ID="parentid" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="class_name" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="class_order" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="file_name" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="file_name1_" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="file_url" runat="server" /></p>
<p><%= pageWords[10] %> <asp:TextBox ID="class_title" runat="server" /></p>
<p><%= pageWords[11] %> <asp:TextBox ID="class_keywords" runat="server" /></p>
<p><%= pageWords[12] %> <asp:TextBox ID="class_description" runat="server" /></p>
<p><%= pageWords[16] %></p>
<p><textarea rows="6" cols="60" oninput="document.getElementById('Lt_content').value=this.value"><%= HttpUtility.HtmlEncode(Lt_content.Value) %></textarea><input type="hidden" id="Lt_content" runat="server" /></p>
<p><input type="file" name="class_image1" /></p>
<p><asp:Button ID="Button2" runat="server" Text="Save" OnClick="Button2_Click" /></p>
<p><asp:Label ID="Copy_right_html" runat="server" /></p>
</form>
</body>
</html>
