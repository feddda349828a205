/*
 * Redirects every request for this page to the URL stored as a global resource.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class language : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string redirectURL = (string)HttpContext.GetGlobalResourceObject("global", "OtherServer");
        // This overload ends the response, so the page itself never renders.
        Response.Redirect(redirectURL);
    }
}
