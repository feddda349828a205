/*
 * End-to-end tests of registration, login, remember-me cookies, password change, the payment
 * gateway redirect and return call, the bank form and the history page, all against the shared
 * running site. Tests that need an account register a fresh email, so they share no accounts. They
 * drive pages through Browser and check bodies against resource strings from Resources.global.
 * Paid builds the gateway's return call with the MD5 signature the site checks, and the expected
 * balances assume that paying 100 credits 1000 and paying 1000 credits 20000.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using Xunit;
using Strings = Resources.global;

namespace Tests
{
    [Collection("site")]
    public class SiteTests
    {
        /// <summary>
        /// Appended after the tick stamp so two calls in the same tick still give different emails.
        /// </summary>
        static int count;

        static string NewEmail()
        {
            return "user" + DateTime.Now.Ticks + "x" + count++ + "@example.com";
        }

        static Browser Register(string email, string password = "secret12")
        {
            Browser browser = new Browser();
            browser.Submit("RegisterPage.aspx", "TextBoxEmail=" + email, "TextBoxPassword=" + password, "TextBoxPassword1=" + password, "Button1=Register");
            return browser;
        }

        static Browser LoggedIn(string email, bool remember = false, string password = "secret12")
        {
            Browser browser = new Browser();
            // Without remember-me, the checkbox is posted empty. A successful login answers 302 to
            // /default.aspx, asserted here so callers get a logged-in browser.
            browser.Submit("login.aspx", "TextBoxEmail=" + email, "TextBoxPassword=" + password, "Button1=Login", remember ? "CheckBox1=on" : "CheckBox1=");
            Assert.Equal(302, browser.Status);
            Assert.Equal("/default.aspx", browser.Location);
            return browser;
        }

        static string Md5(string text)
        {
            // Uppercase hex, the form in which the signatures are compared.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(text, "MD5").ToUpper();
        }

        /// <summary>
        /// Calls the gateway return page with status 20 and the account email in remark1. The
        /// signature hashes oid, status, amount with two decimals, currency and key in that order;
        /// for 100 that is MD5 of oid + "20100.00CNY" + key. Any other key makes the site reject
        /// the call.
        /// </summary>
        static string Paid(Browser browser, string email, int amount, string key = "YOUR_VERIFY_KEY")
        {
            string oid = DateTime.Now.Ticks.ToString();
            return browser.Get("netbank_receive.aspx?v_oid=" + oid + "&v_pstatus=20&v_amount=" + amount + ".00&v_moneytype=CNY&remark1="
                + HttpUtility.UrlEncode(email) + "&v_md5str=" + Md5(oid + "20" + amount + ".00CNY" + key));
        }

        [Fact]
        public void RegisterThenLogin()
        {
            string email = NewEmail();
            Browser browser = Register(email);
            Assert.Equal(302, browser.Status);
            Assert.Equal("/login.aspx", browser.Location);
            browser = LoggedIn(email);
            Assert.Contains(Strings.NoRecords, browser.Get("history.aspx"));
        }

        [Fact]
        public void RegisterChecksInOrder()
        {
            string email = NewEmail();
            // Each submission breaks one rule while the others hold; the valid registration must
            // come before the duplicate attempt, which reuses the same email.
            Assert.Contains(Strings.ChangePassNotMatched, new Browser().Submit("RegisterPage.aspx", "TextBoxEmail=" + email, "TextBoxPassword=secret12", "TextBoxPassword1=other12", "Button1=Register"));
            Assert.Contains(Strings.InvalidEmail, Register("not-an-email").Body);
            Assert.Contains(Strings.InvalidPass, Register(email, "selectme1").Body);
            Assert.Contains(Strings.PasswordStrongError, Register(email, "abc12").Body);
            Assert.Equal(302, Register(email).Status);
            Assert.Contains("already registered", Register(email).Body);
        }

        [Fact]
        public void LoginRefusesAWrongPassword()
        {
            string email = NewEmail();
            Register(email);
            Browser browser = new Browser();
            Assert.Contains(Strings.LoginError, browser.Submit("login.aspx", "TextBoxEmail=" + email, "TextBoxPassword=wrong123", "Button1=Login"));
            Assert.Contains(Strings.LoginError, browser.Submit("login.aspx", "TextBoxEmail=" + email, "TextBoxPassword=short", "Button1=Login"));
            Assert.Contains(Strings.NeedLogin, browser.Get("history.aspx"));
        }

        [Fact]
        public void RememberMeCookieLogsANewSessionIn()
        {
            string email = NewEmail();
            Register(email);
            // Paying 100 here gives a balance of 1000, which lets the later browser's summary
            // prove that it sees this account.
            Browser first = LoggedIn(email, true);
            Paid(first, email, 100);

            Browser later = new Browser();
            // Only the user cookie is copied into a fresh browser, and that alone must log it in.
            later.Cookies.Add(new Uri(Site.Url), first.Cookie("user"));
            Assert.Contains(string.Format(Strings.AccountSummary, 1000, 0, 0), later.Get("history.aspx"));
            // A login without remember-me deletes the user cookie.
            later.Submit("login.aspx", "TextBoxEmail=" + email, "TextBoxPassword=secret12", "Button1=Login", "CheckBox1=");
            Assert.Null(later.Cookie("user"));

            Browser forged = new Browser();
            // A cookie whose password part is not hex is refused and removed.
            forged.Cookies.Add(new Uri(Site.Url), new System.Net.Cookie("user", "email=" + email + "&password=nothex"));
            Assert.Contains(Strings.NeedLogin, forged.Get("history.aspx"));
            Assert.Null(forged.Cookie("user"));
        }

        [Fact]
        public void ExitEndsTheLogin()
        {
            string email = NewEmail();
            Register(email);
            Browser browser = LoggedIn(email, true);
            // exit.aspx redirects home and clears the remember-me cookie as well as the login.
            browser.Get("exit.aspx");
            Assert.Equal("/default.aspx", browser.Location);
            Assert.Null(browser.Cookie("user"));
            Assert.Contains(Strings.NeedLogin, browser.Get("history.aspx"));
        }

        [Fact]
        public void ChangePassword()
        {
            string email = NewEmail();
            Register(email);
            Browser browser = new Browser();
            Assert.Contains(Strings.LoginError, browser.Submit("ChangePassword.aspx", "TextBoxEmail=" + email, "TextBoxOldPassword=wrong123", "TextBoxPassword=newpass1", "TextBoxPassword1=newpass1", "Button1=Change"));
            // After a successful change, this browser can open history as the account, which has
            // no records yet; the new password then logs in.
            Assert.Contains(Strings.PasswordChangedOK, browser.Submit("ChangePassword.aspx", "TextBoxEmail=" + email, "TextBoxOldPassword=secret12", "TextBoxPassword=newpass1", "TextBoxPassword1=newpass1", "Button1=Change"));
            Assert.Contains(Strings.NoRecords, browser.Get("history.aspx"));
            LoggedIn(email, false, "newpass1");
        }

        [Fact]
        public void ChargeRedirectsToTheGateway()
        {
            Assert.Contains(Strings.NeedLogin, new Browser().Submit("charge.aspx", "ImageButton1.x=1", "ImageButton1.y=1"));

            string email = NewEmail();
            Register(email);
            Browser browser = LoggedIn(email);
            foreach (int amount in new[] { 100, 1000 })
            {
                // Image buttons post click coordinates; button 1 pays 100 and button 3 pays 1000.
                browser.Submit("charge.aspx", "ImageButton" + (amount == 100 ? 1 : 3) + ".x=1", "ImageButton" + (amount == 100 ? 1 : 3) + ".y=1");
                Assert.Equal(302, browser.Status);
                var query = HttpUtility.ParseQueryString(new Uri(browser.Location).Query);
                Assert.Equal(email, query["remark1"]);
                Assert.Equal(amount.ToString(), query["v_amount"]);
                Assert.Equal(Site.Url + "netbank_receive.aspx", query["v_url"]);
                // The outgoing signature uses another order than the return call: amount,
                // currency, oid, merchant id, return url, then key.
                Assert.Equal(Md5(query["v_amount"] + query["v_moneytype"] + query["v_oid"] + query["v_mid"] + query["v_url"] + "YOUR_VERIFY_KEY"), query["v_md5info"]);
            }
        }

        [Fact]
        public void EnglishHostGetsTheEnglishChargePage()
        {
            // Only the Host header changes; that host gets English text, while the default host
            // gets the Chinese page.
            Browser browser = new Browser { Host = "hashlookup.example" };
            Assert.Contains("Pay 100", browser.Get("charge.aspx"));
            Assert.Contains("充值 100 元", new Browser().Get("charge.aspx"));
        }

        [Fact]
        public void GatewayReturnCreditsTheAccount()
        {
            string email = NewEmail();
            Register(email);
            Browser browser = LoggedIn(email);
            Paid(browser, email, 100);
            Assert.Equal("/default.aspx", browser.Location);
            Paid(browser, email, 1000);
            // 1000 from the 100 payment plus 20000 from the 1000 payment gives 21000.
            Assert.Contains(string.Format(Strings.AccountSummary, 21000, 0, 0), browser.Get("history.aspx"));

            Browser stranger = new Browser();
            // The return call credits by remark1 alone, so a browser with no login still adds
            // 1000, giving 22000, and receives a pay cookie.
            Paid(stranger, email, 100);
            Assert.Equal("true", stranger.Cookie("pay").Value);
            Assert.Contains(string.Format(Strings.AccountSummary, 22000, 0, 0), browser.Get("history.aspx"));

            // A wrong key fails verification; a valid call for an unknown email fails too, and
            // that email is written to site/weblog.htm.
            Assert.StartsWith("verify error", Paid(stranger, email, 100, "WRONG_KEY"));
            Assert.StartsWith("Error!", Paid(stranger, "nobody@example.com", 100));
            Assert.Contains("nobody@example.com", File.ReadAllText(Path.Combine(Site.Root, "site/weblog.htm")));
        }

        [Fact]
        public void BankChecksTheCode()
        {
            // Anonymous visitors get a script alert instead of the form.
            Assert.Contains("alert('请先登录！')", new Browser().Get("bank.aspx"));

            string email = NewEmail();
            Register(email);
            Browser browser = LoggedIn(email);
            Assert.Contains("value=\"" + email + "\"", browser.Get("bank.aspx"));
            // code.aspx serves a PNG image on the same cookies as the form.
            Assert.Equal("image/png", ContentType(browser, "code.aspx"));
            // A wrong TextBox5 value is refused with an error, and the amount typed into TextBox2
            // stays in the form.
            string page = browser.Submit("bank.aspx", "TextBox2=123.45", "TextBox3=张三", "TextBox5=wrong", "Button1=提交");
            Assert.Contains("*验证码错误", page);
            Assert.Contains("value=\"123.45\"", page);
        }

        /// <summary>
        /// Uses its own request because Send reads the body as text and stores no content type;
        /// this one follows redirects and leaves the Browser's fields unchanged.
        /// </summary>
        static string ContentType(Browser browser, string path)
        {
            var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Site.Url + path);
            request.CookieContainer = browser.Cookies;
            using (var response = request.GetResponse())
                return response.ContentType;
        }

        [Fact]
        public void HistoryShowsTheRecords()
        {
            Assert.Contains(Strings.NeedLogin, new Browser().Get("history.aspx"));
            string email = NewEmail();
            Register(email);
            Browser browser = LoggedIn(email);
            Paid(browser, email, 100);
            string page = browser.Get("history.aspx");
            // One row: a time, the word charge, a number, 100 paid and 1000 credited.
            Assert.Matches("<td>[-0-9: ]+</td><td>charge</td><td>[0-9]+</td><td>100</td><td>1000</td>", page);
            Assert.Contains(string.Format(Strings.AccountSummary, 1000, 0, 0), page);
        }

        [Fact]
        public void SimplePages()
        {
            Browser browser = new Browser();
            // client.aspx answers with the bare version string; language.aspx redirects to the
            // path named by Strings.OtherServer, compared after unescaping.
            Assert.Equal("1.0.0", browser.Get("client.aspx"));
            browser.Get("language.aspx");
            Assert.Equal(302, browser.Status);
            Assert.Equal("/" + Strings.OtherServer, Uri.UnescapeDataString(browser.Location));
            Assert.Contains("<h1>About</h1>", browser.Get("about.aspx"));
            Assert.Contains("href=\"login.aspx\"", browser.Get("default.aspx"));
        }
    }
}
