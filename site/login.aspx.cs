/*
 * Handles the login form's button. It checks the email's format and the password's length, passes
 * the password through Common.md5 and asks Md5Server.data.Login to verify the pair and fill in the
 * balance. On success it stores a User in session, saves or expires the "user" cookie according to
 * the checkbox, and redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

public class login : System.Web.UI.Page
{
    protected Label LabelTitle;
    protected Label Label1;
    protected TextBox TextBoxEmail;
    protected Label Label2;
    protected TextBox TextBoxPassword;
    protected Label Label3;
    protected CheckBox CheckBox1;
    protected Button Button1;
    protected Literal LiteralMsg;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        string email = TextBoxEmail.Text.Trim();
        string pw = TextBoxPassword.Text;

        // A failing email ends here with the same LoginError message used for every other
        // rejection, so the page never reveals which check failed.
        if (!Regex.IsMatch(email, "^['\\w_-]+(\\.['\\w_-]+)*@['\\w_-]+(\\.['\\w_-]+)*\\.[a-zA-Z\\.]{2,4}$"))
        {
            LiteralMsg.Text = Resources.global.LoginError;
            return;
        }

        // Only lengths 6 through 20 pass; for example, a 5-character password is rejected before
        // any server call.
        if (pw.Length < 6 || pw.Length > 20)
        {
            LiteralMsg.Text = Resources.global.LoginError;
            return;
        }

        // From here on pw holds the md5 result, which Login, the session User and the cookie all
        // receive.
        pw = Common.md5(pw, 32);

        int balance = 0;
        int type = 0;
        Md5Server.data ds = new Md5Server.data();

        bool loginResult = ds.Login(email, pw, ref balance);

        ds.Dispose();

        // 戻り値をチェック
        if (loginResult == true)
        {
            User user = new User();
            user.Email = email;
            user.Password = pw;
            user.Balance = balance;
            user.type = type;
            Session["user"] = user;
            // cookieに保存
            if (CheckBox1.Checked == true)
            {
                Response.Cookies["user"]["email"] = email;
                Response.Cookies["user"]["password"] = pw;
                Response.Cookies["user"].Expires = DateTime.Now.AddDays(365);
            }
            else
            {
                // Remove only drops the cookie from the response collection. Indexing it again on
                // the next line adds a fresh cookie whose past expiry makes the browser delete its
                // stored copy.
                Response.Cookies.Remove("user");
                Response.Cookies["user"].Expires = DateTime.Now.AddDays(-1);
            }

            if (user.type == 0)
            {
                Response.Redirect("default.aspx");
            }
            else
            {
                Response.Redirect("english.aspx");
            }
        }
        else
        {
            LiteralMsg.Text = Resources.global.LoginError;
        }
    }

    protected void LinkButton1_Click(object sender, EventArgs e)
    {

    }

}
