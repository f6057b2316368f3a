<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_article_mkhtml" %>
