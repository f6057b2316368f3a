<%@ Page Language="C#" AutoEventWireup="true" Inherits="thecart" %>
<%@ Register TagPrefix="uc" TagName="webtop" Src="~/publish/webtop.ascx" %>
<html>
<head><title><%= WebPageKeyWords[0] %></title>
<meta name="keywords" content="<%= WebPageKeyWords[4] %>" />
<meta name="description" content="<%= WebPageKeyWords[3] %>" /></head>
<body>
<uc:webtop ID="Pager1" runat="server" />
<form id="form1" runat="server">
<p><%= pageWords[1] %> <asp:Literal ID="Literal1" runat="server" /></p>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" OnItemCommand="DataGrid1_ItemCommand">
<Columns>
<asp:BoundColumn DataField="product_name" HeaderText="Product" />
<asp:BoundColumn DataField="price" HeaderText="Price" />
<asp:TemplateColumn HeaderText="Amount"><ItemTemplate><asp:TextBox ID="TextBox1" runat="server" Text='<%# Eval("amount") %>' /></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="subtotal" HeaderText="Subtotal" />
<asp:TemplateColumn><ItemTemplate><asp:Button ID="modify" runat="server" CommandName="modify" CommandArgument='<%# Eval("id") %>' Text="Change" /> <asp:Button ID="delete" runat="server" CommandName="delete" CommandArgument='<%# Eval("id") %>' Text="Remove" /></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<p><%= pageWords[2] %> <asp:Literal ID="TotalPrices" runat="server" /><asp:HiddenField ID="subtotals" runat="server" /><asp:HiddenField ID="userid" runat="server" /></p>
<p><%= pageWords[3] %> <asp:TextBox ID="user_name" runat="server" /></p>
<p><%= pageWords[4] %> <asp:TextBox ID="user_telephone" runat="server" /></p>
<p><%= pageWords[5] %> <asp:TextBox ID="user_address" runat="server" /></p>
<p><%= pageWords[6] %> <asp:TextBox ID="user_zipcode" runat="server" /></p>
<p><%= pageWords[7] %> <asp:TextBox ID="user_email" runat="server" /></p>
<p><%= pageWords[8] %> <asp:TextBox ID="user_remark" runat="server" TextMode="MultiLine" /></p>
<p><%= pageWords[9] %></p>
<p><asp:Button ID="Button1" runat="server" OnClick="Button1_Click" /></p>
<p><%= pageWords[11] %></p>
</form>
<p><asp:Literal ID="WebCopyRight" runat="server" /></p>
<div><%= getPageAdv("thecart.aspx") %></div>
</body>
</html>
