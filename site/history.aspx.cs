/*
 * Shows the signed-in user's game history in a grid with a summary of balance, losses and wins.
 * Page_Load reads the user from session, asks a data object for the history rows and counts, then
 * shows either a no-records note or the summary and binds the rows. Errors show a generic message
 * and are logged.
 */
using System;
using System.Data;

public class history : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Label LabelTitle;

    protected System.Web.UI.WebControls.GridView GridView1;
    
    protected System.Web.UI.WebControls.Label LabelMsg;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    protected void Page_Load(object sender, System.EventArgs e)
    {
        LabelMsg.Text = "";
        // Without a session user the page shows the login prompt and stops, leaving the grid
        // unbound.
        if (Session["user"] == null)
        {
            LabelMsg.Text = Resources.global.NeedLogin;
            return;
        }

        User user = (User)Session["user"];
        try
        {
            Md5Server.data da = new Md5Server.data();
            int count_win = 0, count_lose = 0;

            // The balance and both counters go in by ref, so this call fills them as well as
            // returning the rows.
            DataTable _dt = da.GetHistory(user.Email, ref user.Balance, ref count_win, ref count_lose);
            da.Dispose();

            if (_dt.Rows.Count == 0)
            {
                LabelMsg.Text = Resources.global.NoRecords;
            }
            else
            {
                // The resource string gets balance as {0}, losses as {1} and wins as {2}.
                LabelMsg.Text = string.Format(Resources.global.AccountSummary, user.Balance, count_lose, count_win);
            }

            GridView1.DataSource = _dt;
            GridView1.DataBind();
        }
        catch (Exception ex)
        {
            LabelMsg.Text = Resources.global.AnErrorOccurred;
            // Only the exception message is logged.
            MyDLL.MyErr.WebLog(ex.Message);
        }
    }
}
