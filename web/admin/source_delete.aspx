<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_source_delete" %>
