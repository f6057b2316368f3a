<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_article_class" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Literal ID="Literal1" runat="server" /></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:HiddenField ID="HiddenField2" runat="server" />
<p><%= pageWords[4] %> <asp:DropDownList ID="parentid" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="class_name" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="class_order" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="page_title" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="page_keywords" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="page_description" runat="server" /></p>
<p><%= pageWords[8] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><%= pageWords[9] %></p>
<p><textarea rows="6" cols="60" oninput="document.getElementById('Lt_content').value=this.value"><%= HttpUtility.HtmlEncode(Lt_content.Value) %></textarea><input type="hidden" id="Lt_content" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
</form>
<p><%= pageWords[11] %></p>
<asp:Label ID="Class_Label" runat="server" />
<p><%= pageWords[12] %></p>
</body>
</html>
