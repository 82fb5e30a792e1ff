<%@ Page Language="C#" AutoEventWireup="false" Inherits="test01.QImg" %>
