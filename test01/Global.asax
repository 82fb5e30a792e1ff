<%@ Application Inherits="test01.Global" %>
