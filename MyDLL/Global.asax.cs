using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace MyDLL
{
    /// <summary>
    /// Summary description for Global.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// These are static, so all requests in the application domain share them.
        /// </summary>
        public static string s1 = "";
        public static string s2 = "";
        public static string s3 = "";
        public static int n1 = 0;
        public static int n2 = 0;
        public static int n3 = 0;

        private void Application_Error(object sender, EventArgs e)
        {
            // Logs the innermost exception rather than the HttpUnhandledException wrapper.
            Exception ex = Server.GetLastError().GetBaseException();
            MyErr.WebLog(ex.Message + "|" + ex.StackTrace);
        }

        private void Application_BeginRequest(Object sender, EventArgs e)
        {
            // Set on every request, so s3 shows that this application class ran.
            s3 = ",Mydll global";
        }
    }
}
