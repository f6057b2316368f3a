<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="ASP.admin_article_upload" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="ShowLabel" runat="server" /></p>
<p><%= pageWords[2] %> <asp:DropDownList ID="classid" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="article_title" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="page_title" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="page_keywords" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="page_description" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="article_url" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="article_from" runat="server" /></p>
<p><%= pageWords[9] %></p>
<p><textarea rows="10" cols="60" oninput="document.getElementById('Lt_content').value=this.value"><%= HttpUtility.HtmlEncode(Lt_content.Value) %></textarea><input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[10] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><%= pageWords[11] %> <asp:FileUpload ID="FileUpload2" runat="server" /></p>
<p><asp:CheckBox ID="CheckBox1" runat="server" /> <%= pageWords[12] %></p>
<asp:HiddenField ID="HiddenField1" runat="server" />
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /></p>
</form>
<p><%= pageWords[17] %></p>
<iframe src="upload_images.aspx?id=<%= imageid %>" width="600" height="400"></iframe>
</body>
</html>
