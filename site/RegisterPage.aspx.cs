/*
 * Registers a user from a form: on button click it checks in turn that both password entries
 * match, the email fits a pattern, the password has none of the listed words or characters, and
 * its length is 6 to 20, showing a message and stopping at the first failure. It then hashes the
 * password and passes the hash, the email and the client address to a RegistrationClient, whose
 * returned string decides between redirecting and showing it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class RegisterPage : System.Web.UI.Page
{
    protected Label LabelTitle;
    protected Label Label1;
    protected TextBox TextBoxEmail;
    protected Label Label2;
    protected TextBox TextBoxPassword;
    protected Label Label3;
    protected TextBox TextBoxPassword1;
    protected Button Button1;
    protected Literal LiteralMsg;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Only the email is trimmed, so a trailing space in one password entry makes the two
        // entries differ.
        string email = TextBoxEmail.Text.Trim();
        string password = TextBoxPassword.Text;
        string password1 = TextBoxPassword1.Text;

        if (password != password1)
        {
            this.LiteralMsg.Text = Resources.global.ChangePassNotMatched;
            return;
        }

        if (!System.Text.RegularExpressions.Regex.IsMatch(email, "^['\\w_-]+(\\.['\\w_-]+)*@['\\w_-]+(\\.['\\w_-]+)*\\.[a-zA-Z\\.]{2,4}$"))
        {
            this.LiteralMsg.Text = Resources.global.InvalidEmail;
            return;
        }

        //防止sql注入
        password1 = password.ToLower();
        // password1 now holds the lowercased password, so these checks ignore case; for example
        // "SeLect" matches "select".
        if (password1.IndexOf(" ") >= 0
            || password1.IndexOf("char") >= 0
            || password1.IndexOf("'") >= 0
            || password1.IndexOf(";") >= 0
            || password1.IndexOf("select") >= 0
            || password1.IndexOf("update") >= 0
            || password1.IndexOf("delete") >= 0
            || password1.IndexOf("exec") >= 0
            || password1.IndexOf("insert") >= 0)
        {
            this.LiteralMsg.Text = Resources.global.InvalidPass;
            return;
        }

        // Length is checked on the raw password, before hashing fixes its length.
        if (password.Length < 6 || password.Length > 20)
        {
            this.LiteralMsg.Text = Resources.global.PasswordStrongError;
            return;
        }

        password = Common.md5(password, 32);

        RegistrationClient md5Server = new RegistrationClient();
        string err;
        try
        {
            err = md5Server.Register(email, password, Request.UserHostAddress);
        }
        finally
        {
            // Dispose runs in finally, so the client is released even if Register throws, and the
            // exception still propagates.
            md5Server.Dispose();
        }

        if (err == "")
        {
            Response.Redirect("login.aspx");
        }
        else
        {
            // Any other returned text is shown to the user unchanged.
            this.LiteralMsg.Text = err;
        }
    }
}
