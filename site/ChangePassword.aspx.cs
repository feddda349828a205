/*
 * Handles the password-change form. Button1_Click reads the email, the current password and the
 * new password entered twice, then runs its checks in order. At the first failed check it writes a
 * resource message to LiteralMsg and stops. When every check passes, both passwords go through
 * Common.md5 and then to the Md5Server.data service, whose ref outputs update the User object kept
 * in Session["user"].
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Resources;

public class ChangePassword : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Controls References
    protected Label LabelTitle;
    protected Label Label1;
    protected TextBox TextBoxEmail;
    protected Label Label4;
    protected TextBox TextBoxOldPassword;
    protected Label Label2;
    protected TextBox TextBoxPassword;
    protected Label Label3;
    protected TextBox TextBoxPassword1;
    protected Button Button1;
    protected Literal LiteralMsg;
    #endregion Controls References

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string email = TextBoxEmail.Text.Trim();
        string oldPassword = TextBoxOldPassword.Text;
        string password = TextBoxPassword.Text;
        string temp = TextBoxPassword1.Text;
        // This check runs before the email check, so a mismatch is reported even when the email is
        // also invalid.
        if (password != temp)
        { LiteralMsg.Text = Resources.@global.ChangePassNotMatched; return; }
        #region Email Validity
        if (!System.Text.RegularExpressions.Regex.IsMatch(email, @"^['\w_-]+(\.['\w_-]+)*@['\w_-]+(\.['\w_-]+)*\.[a-zA-Z\.]{2,4}$"))
        {
            LiteralMsg.Text = Resources.@global.InvalidEmail;
            return;
        }
        else
        {
            // temp now holds a lower-cased copy of the password, so the substring test below
            // ignores case: "MySelect1" contains "select" and is rejected.
            temp = password.ToLower();
            if (temp.IndexOf(" ") >= 0 
                || temp.IndexOf("char") >= 0 
                || temp.IndexOf("'") >= 0 
                || temp.IndexOf(";") >= 0
                || temp.IndexOf("select") >= 0
                || temp.IndexOf("update") >= 0
                || temp.IndexOf("delete") >= 0
                || temp.IndexOf("exec") >= 0
                || temp.IndexOf("insert") >= 0)
            {
                LiteralMsg.Text = Resources.@global.InvalidPass;
                return;
            }
            // The length is counted on the raw text, so 6 to 20 characters pass; "abc12" (5)
            // fails.
            if (password.Length < 6 || password.Length > 20)
            {
                LiteralMsg.Text = Resources.@global.PasswordStrongError;
                return;
            }
            else
            {
                // Both passwords go through Common.md5 with 32, so the service and the session
                // receive these values rather than the typed text.
                oldPassword = Common.md5(oldPassword, 32);
                password = Common.md5(password, 32);

                int balance = 0;
                int type = 0;
                Md5Server.data ws = new Md5Server.data();
                // balance and type start at 0 and are filled by the service through ref; the
                // client address from the request is sent along.
                bool changed = ws.ChangePassword(email, oldPassword, password, this.Request.UserHostAddress, ref balance, ref type);
                ws.Dispose();
                if (changed)
                {
                    // With no session user, a new User is built with all four values. An existing
                    // user keeps its type, and only Email, Password and Balance are overwritten.
                    if (Session["user"] == null)
                    {
                        User model = new User();
                        model.Email = email;
                        model.Password = password;
                        model.Balance = balance;
                        model.type = type;
                        Session["user"] = model;
                    }
                    else
                    {
                        User model = (User)Session["user"];
                        model.Email = email;
                        model.Password = password;
                        model.Balance = balance;
                    }
                    LiteralMsg.Text = Resources.@global.PasswordChangedOK;
                }
                else
                    LiteralMsg.Text = Resources.@global.LoginError;
            }
        }
        #endregion Email Validity
    }
}
