<%@ Page Language="C#" AutoEventWireup="true" Inherits="getinfo" %>
