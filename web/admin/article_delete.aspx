<%@ Page Language="C#" AutoEventWireup="true" Inherits="ASP.admin_article_delete" %>
