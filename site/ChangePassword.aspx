<%@ Page Language="C#" Inherits="ChangePassword" %>
<html>
<head><title>Change password</title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="LabelTitle" runat="server" Text="Change password" /><br />
<asp:Label ID="Label1" runat="server" Text="Email" /> <asp:TextBox ID="TextBoxEmail" runat="server" /><br />
<asp:Label ID="Label4" runat="server" Text="Old password" /> <asp:TextBox ID="TextBoxOldPassword" runat="server" TextMode="Password" /><br />
<asp:Label ID="Label2" runat="server" Text="New password" /> <asp:TextBox ID="TextBoxPassword" runat="server" TextMode="Password" /><br />
<asp:Label ID="Label3" runat="server" Text="New password again" /> <asp:TextBox ID="TextBoxPassword1" runat="server" TextMode="Password" /><br />
<asp:Button ID="Button1" runat="server" Text="Change" OnClick="Button1_Click" /><br />
<asp:Literal ID="LiteralMsg" runat="server" />
</form>
</body>
</html>
