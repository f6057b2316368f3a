<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_source_class" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<h3><%= pageWords[1] %></h3>
<asp:HiddenField ID="HiddenField1" runat="server" /><asp:HiddenField ID="HiddenField2" runat="server" />
<p><%= pageWords[11] %> <asp:DropDownList ID="parentid" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="class_name" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="class_order" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="page_title" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="page_keywords" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="page_description" runat="server" /></p>
<p><%= pageWords[7] %> <input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[8] %> <input type="file" name="class_ico" /></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /> <asp:Literal ID="Literal1" runat="server" /></p>
<asp:Label ID="Class_Label" runat="server" />
</form>
</body>
</html>
