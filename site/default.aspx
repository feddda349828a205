<%@ Page Language="C#" %>
<html>
<head><title>Home</title></head>
<body>
<h1>Home</h1>
<ul>
<li><a href="RegisterPage.aspx">Register</a></li>
<li><a href="login.aspx">Login</a></li>
<li><a href="ChangePassword.aspx">Change password</a></li>
<li><a href="charge.aspx">Charge online</a></li>
<li><a href="bank.aspx">Bank remittance</a></li>
<li><a href="history.aspx">History</a></li>
<li><a href="language.aspx">Other language</a></li>
<li><a href="about.aspx">About</a></li>
<li><a href="exit.aspx">Exit</a></li>
</ul>
</body>
</html>
