<%@ Page Language="C#" AutoEventWireup="true" Inherits="tocart" %>
