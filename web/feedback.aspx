<%@ Page Language="C#" AutoEventWireup="true" Inherits="feedback" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form id="form1" runat="server" enctype="multipart/form-data">
<p><%= pageWords[1] %> <asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="say_title" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="say_remark" runat="server" TextMode="MultiLine" /></p>
<p><%= pageWords[4] %> <asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="say_user" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="say_telephone" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="say_qq" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="say_email" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="confirm_data" runat="server" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><%= pageWords[11] %></p>
</form>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("feedback.aspx") %></div>
<div><%= WebAdvs1Col(5) %></div>
</body>
</html>
