<%@ Page Language="C#" AutoEventWireup="true" Inherits="code" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form id="form1" runat="server" enctype="multipart/form-data">
<p><%= pageWords[1] %></p>
<p><%= pageWords[2] %> <asp:TextBox ID="code_title" runat="server" /></p>
<p><%= pageWords[3] %> <asp:CheckBoxList ID="tech_lang" runat="server" RepeatDirection="Horizontal" /></p>
<p><%= pageWords[4] %> <asp:CheckBoxList ID="operation_os" runat="server" RepeatDirection="Horizontal" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="code_time" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="code_exp" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="code_remark" runat="server" TextMode="MultiLine" /></p>
<p><%= pageWords[8] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="user_name" runat="server" /></p>
<p><%= pageWords[10] %> <asp:TextBox ID="user_telephone" runat="server" /></p>
<p><%= pageWords[11] %> <asp:TextBox ID="user_qq" runat="server" /></p>
<p><%= pageWords[12] %> <asp:TextBox ID="user_email" runat="server" /></p>
<p><%= pageWords[13] %> <asp:TextBox ID="confirm_data" runat="server" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><asp:Literal ID="Literal1" runat="server" /><%= pageWords[15] %></p>
</form>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("code.aspx") %></div>
<div><%= WebAdvs1Col(5) %></div>
</body>
</html>
