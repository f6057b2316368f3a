<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" Inherits="admin_source_modify" %>
<html>
<head><title><%= pageWords[1] %></title></head>
<body>
<form id="form1" runat="server">
<h3><%= pageWords[1] %></h3>
<asp:HiddenField ID="sourceid_" runat="server" /><asp:HiddenField ID="source_image1_" runat="server" /><asp:HiddenField ID="source_image2_" runat="server" /><asp:HiddenField ID="HiddenField1" runat="server" />
<p><%= pageWords[2] %> <asp:DropDownList ID="classid" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="source_title" runat="server" /></p>
<p><%= pageWords[18] %> <asp:CheckBoxList ID="tech_lang" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></p>
<p><%= pageWords[19] %> <asp:CheckBoxList ID="operation_os" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="page_title" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="page_keywords" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="page_description" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="source_url" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="source_from" runat="server" /></p>
<p><%= pageWords[9] %> <input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[10] %> <asp:FileUpload ID="FileUpload1" runat="server" /> <%= pageWords[21] %></p>
<p><%= pageWords[11] %> <asp:FileUpload ID="FileUpload2" runat="server" /></p>
<p><asp:CheckBox ID="CheckBox1" runat="server" /> <%= pageWords[12] %> <%= pageWords[17] %> <asp:TextBox ID="ftppath" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /> <asp:Label ID="ShowLabel" runat="server" /></p>
</form>
</body>
</html>
