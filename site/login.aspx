<%@ Page Language="C#" Inherits="login" %>
<html>
<head><title>Login</title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="LabelTitle" runat="server" Text="Login" /><br />
<asp:Label ID="Label1" runat="server" Text="Email" /> <asp:TextBox ID="TextBoxEmail" runat="server" /><br />
<asp:Label ID="Label2" runat="server" Text="Password" /> <asp:TextBox ID="TextBoxPassword" runat="server" TextMode="Password" /><br />
<asp:Label ID="Label3" runat="server" Text="Remember me" /> <asp:CheckBox ID="CheckBox1" runat="server" /><br />
<asp:Button ID="Button1" runat="server" Text="Login" OnClick="Button1_Click" /><br />
<asp:Literal ID="LiteralMsg" runat="server" />
</form>
</body>
</html>
