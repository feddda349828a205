/*
 * Code-behind for the about page in ASP.NET Web Forms, adding no load-time logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
/// <summary>
///about 的摘要说明
/// </summary>
public partial class about : System.Web.UI.Page
{

    /// <summary>
    /// ASP.NET calls this on each request during page load; its empty body does nothing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
