<%@ Page Language="C#" AutoEventWireup="false" Inherits="test01.WebForm1" %>
<!DOCTYPE html>
<html>
<head><title>WebForm1</title></head>
<body>
    <form id="Form1" method="post" runat="server">
        <asp:PlaceHolder id="PlaceHolder1" runat="server"></asp:PlaceHolder>
    </form>
</body>
</html>
