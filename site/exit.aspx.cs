/*
 * Logs the visitor out when the page loads by expiring the "user" cookie, clearing the "user"
 * session entry and redirecting to default.aspx.
 */
namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    public class exit : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected HtmlForm form1;

        protected DefaultProfile Profile {
            get {
                return ((DefaultProfile)(this.Context.Profile));
            }
        }

        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }

        protected void Page_Load(object sender, EventArgs e) {
            // Setting the expiry a day in the past makes the browser delete its "user" cookie.
            Response.Cookies["user"].Expires = System.DateTime.Now.AddDays(-1d);
            Session["user"] = null;
            // Redirect ends the response here, so no page content is rendered.
            Response.Redirect("default.aspx");
        }
    }
}
