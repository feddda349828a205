/*
 * Sends a logged-in user to a payment URL for one of two fixed amounts. Page_Load transfers
 * requests on one host to the English page unless the URL already names it. Each image button
 * reads the session user, builds a URL from the client IP, the user's email and its amount, then
 * redirects. Without a session user it writes a login message instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Charge : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
  protected System.Web.UI.WebControls.ImageButton ImageButton1;
  protected System.Web.UI.WebControls.ImageButton ImageButton3;

  #region Properties
  /// <summary>
  /// Returns the System.Web.Profile.DefaultProfile object for that represents
  /// the current user's profile.
  /// </summary>
  protected System.Web.Profile.DefaultProfile Profile {
    get {
      return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
    }
  }
  
  /// <summary>
  /// Returns the global_asax object for this application.
  /// </summary>
  protected ASP.global_asax ApplicationInstance {
    get {
      return ((ASP.global_asax)(this.Context.ApplicationInstance));
    }
  }
  #endregion
  
  protected void Page_Load(object sender, EventArgs e) {
    // The whole URL is lowercased, so both host and page checks ignore case.
    if (Request.Url.ToString().ToLower().Contains("hashlookup.example")) {
      if (!Request.Url.ToString().ToLower().Contains("en.aspx"))
        Server.Transfer("chargeen.aspx");
    }
  }
  protected void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
  {

    if (Session["user"]==null)
    {
      Response.Write(Resources.@global.NeedLogin);
      // Ending the response keeps the login message as the only output.
      Response.End();
      return;
    }
    User user=(User)Session["user"];
    // The amount here is 100.
    string url=NetBank.GetUrl("",Request.UserHostAddress,user.Email,100);
    Response.Redirect(url);
  } 


  protected void ImageButton3_Click(object sender, System.Web.UI.ImageClickEventArgs e)
  {

    if (Session["user"]==null)
    {
      Response.Write(Resources.@global.NeedLogin);
      Response.End();
      return;
    }
    User user=(User)Session["user"];
    // Identical to ImageButton1_Click except for the amount, 1000.
    string url=NetBank.GetUrl("",Request.UserHostAddress,user.Email,1000);
    Response.Redirect(url);
  } 
}
