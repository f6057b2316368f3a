<%@ Page Language="C#" AutoEventWireup="true" Inherits="control" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form id="form1" runat="server" enctype="multipart/form-data">
<p><%= pageWords[1] %> <asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="user_name" runat="server" ReadOnly="true" /></p>
<p><%= pageWords[3] %> <asp:Literal ID="userPhotoData" runat="server" /><asp:HiddenField ID="HiddenField1" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="user_password" runat="server" TextMode="Password" /> <%= pageWords[5] %></p>
<p><%= pageWords[6] %> <asp:TextBox ID="user_password1" runat="server" TextMode="Password" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="user_telephone" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="user_email" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="user_qq" runat="server" /></p>
<p><%= pageWords[10] %> <asp:TextBox ID="user_http" runat="server" /></p>
<p><%= pageWords[11] %> <asp:TextBox ID="user_remark" runat="server" TextMode="MultiLine" /></p>
<p><%= pageWords[12] %> <asp:FileUpload ID="FileUpload1" runat="server" /> <%= pageWords[13] %></p>
<p><%= pageWords[14] %> <asp:TextBox ID="confirm_data" runat="server" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><%= pageWords[15] %></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><%= pageWords[16] %> <%= pageWords[17] %> <%= pageWords[19] %></p>
</form>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("control.aspx") %></div>
<div><%= WebAdvs1Col(5) %></div>
</body>
</html>
