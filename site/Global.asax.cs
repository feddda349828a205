/*
 * Sets the shared default connection string at startup and restores a logged-in user into each new
 * session from the "user" cookie.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Text.RegularExpressions;

namespace ASP
{
	public class global_asax : System.Web.HttpApplication
	{
		private void Application_BeginRequest(Object sender, EventArgs e)
		{
        }

		private void Application_Error(Object sender, EventArgs e)
		{
        }

		private void Application_Start(Object sender, EventArgs e)
		{
            // This runs once per application start, so every MyDLL.SQL.DB built without a
            // connection string uses the "md5" entry.
            MyDLL.SQL.DB.strConn = System.Web.Configuration.WebConfigurationManager.ConnectionStrings["md5"].ConnectionString;
        }

		private void Application_End(Object sender, EventArgs e)
		{
		}

		private void Session_Start(Object sender, EventArgs e)
		{
			// This runs only when the session has no user yet and the request carries a "user"
			// cookie.
			if (Session["user"] == null && Request.Cookies["user"] != null)
			{
				string email = Request.Cookies["user"]["email"];
				string password = Request.Cookies["user"]["password"];
				// The password must be exactly 32 hex digits. A cookie that fails either pattern
				// is expired.
				if (email != null && password != null
					&& Regex.IsMatch(email, @"^['\w_-]+(\.['\w_-]+)*@['\w_-]+(\.['\w_-]+)*\.[a-zA-Z\.]{2,4}$")
					&& Regex.IsMatch(password, @"^[0-9a-fA-F]{32}$")
					)
				{
					int balance;	//余额
					int type;
					bool login;	//登录是否成功
					// Any exception leaves the session without a user and the cookie unchanged.
					try
					{
						balance = 0;
						type = 0;
						Md5Server.data data = new Md5Server.data();
						// Login fills balance through ref, while type stays 0.
						login = data.Login(email, password, ref balance);
						data.Dispose();
						if (login)
						{
							var user = new User();
							user.Email = email;
							user.Password = password;
							user.Balance = balance;
							user.type = type;
							Session["user"] = user;
						}
						else
						{
							Response.Cookies.Remove("user");
							// A past expiry date makes the browser delete the cookie.
							Response.Cookies["user"].Expires = DateTime.Now.AddDays(-1);
						}
					}
					catch
					{ }
				}
				else
				{
					Response.Cookies["user"].Expires = DateTime.Now.AddDays(-1);
				}
			}
		}

		private void Session_End(Object sender, EventArgs e)
		{

		}
	}
}
