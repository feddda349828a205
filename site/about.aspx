<%@ Page Language="C#" Inherits="about" %>
<html>
<head><title>About</title></head>
<body>
<form id="form1" runat="server">
<h1>About</h1>
<p>Search MD5 hashes; pay online or by bank remittance. <a href="default.aspx">Home</a></p>
</form>
</body>
</html>
