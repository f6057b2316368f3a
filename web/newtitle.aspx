<%@ Page Language="C#" AutoEventWireup="true" Inherits="newtitle" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form id="form1" runat="server" enctype="multipart/form-data">
<p><asp:Literal ID="Literal1" runat="server" /></p>
<p><%= pageWords[1] %> <asp:DropDownList ID="classid" runat="server" /></p>
<p><%= pageWords[2] %> <asp:TextBox ID="bbs_title" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="bbs_tag" runat="server" /></p>
<p><%= pageWords[4] %> <textarea onchange="document.getElementById('Lt_content').value=this.value"></textarea><input type="hidden" id="Lt_content" runat="server" /></p>
<p><%= pageWords[5] %> <input type="file" name="bbs_file" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="user_name" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="user_telephone" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="user_qq" runat="server" /></p>
<p><%= pageWords[9] %> <asp:TextBox ID="user_email" runat="server" /></p>
<p><%= pageWords[10] %> <asp:TextBox ID="confirm_data" runat="server" /> <img src="/admin/image.aspx" alt="code" /></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
</form>
<div><%= pageWords[12] %> <%= bbsList1Col("", "", 10, 0) %></div>
<div><%= pageWords[13] %> <%= WebAdvs1Col(5) %></div>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("newtitle.aspx") %></div>
</body>
</html>
