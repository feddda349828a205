using System;
using System.Data.OleDb;

namespace MyDLL.OleDb
{
	/// <summary>
	/// OleDb 的摘要说明.
	/// </summary>
	public class DB : IDisposable
	{
        public Type reader=typeof(OleDbDataReader);
        public OleDbConnection conn;
		private bool err=false;

        /// <summary>
        /// strConn is the shared default; a constructor that is given a connection sets only its
        /// own instance's connString.
        /// </summary>
        static string strConn1 = "";
        static string strConn2 = "";
        static string strConn3 = "";
        static public string strConn = "";
        string connString;

        /// <summary>
        /// 初始化DB类,使用特定的数据库连接（三个中的一个）
        /// </summary>
        /// <param name="Degree">数据库连接的索引2-3</param>
        public DB(int Degree)
        {
            // Any Degree other than 2 or 3, including 1 or 0, selects strConn1.
            if (Degree == 2)
                connString = strConn2;
            else if (Degree == 3)
                connString = strConn3;
            else
                connString = strConn1;
        }
        /// <summary>
        /// 使用特殊的连接字符直接初始化
        /// </summary>
        /// <param name="s">OleDb连接字符串</param>
        public DB(string s)
        {
            connString = s;
        }

		public DB()
		{
		}

		public bool Err
		{
			get
			{
				return err;
			}
        }

        private string errmsg="";
		public string ErrMsg
		{
			get
			{
				return errmsg;
			}
        }
        public void ClearError()
        {
            err = false;
            errmsg = "";
        }

        /// <summary>
        /// 执行一条sql语句
        /// </summary>
        /// <param name="strOleDb">执行的sql语句.</param>
        /// <returns>总是返回0，出错时查看ErrMsg</returns>
        public int Execute(string strOleDb)
		{
            // Open clears the previous error, so Err and ErrMsg describe only the latest call.
            Open();
            OleDbCommand cmOleDb = new OleDbCommand(strOleDb, conn); 
            // The method returns 0 in every case, so callers must check Err to detect failure.
            if(err)
                return 0;
			try
			{
			    cmOleDb.ExecuteNonQuery();
			    return 0;
			}
			catch(Exception objerr)
			{
				errmsg=objerr.Message;
				err=true;
			}
			finally
			{
			    cmOleDb.Dispose();
			}
			return 0;
		}
        /// <summary>
        /// 执行一条sql语句，返回DataReader
        /// </summary>
        /// <param name="strOleDb">The STR OLE db.</param>
        /// <returns></returns>
        public OleDbDataReader Execute4reader(string strOleDb)
        {
            Open(); 
            if (err)
                return null;
            OleDbCommand cmOleDb=new OleDbCommand(strOleDb,conn);
			if(err)
				return null;
            try
            {
                //不能保存到表中；表中取不到
                return cmOleDb.ExecuteReader();
            }
            catch(Exception objerr)
            {
                errmsg=objerr.Message;
                err=true;
            }
            finally
            {
                cmOleDb.Dispose();
            }
            return null;
        }
        /// <summary>
        /// 返回一个int
        /// </summary>
        /// <param name="strOleDb">The STR OLE db.</param>
        /// <returns></returns>
        public int Execute4Int(string strOleDb)
        {
            Open(); 
            if (err)
                return 0;
            OleDbCommand cmOleDb = new OleDbCommand(strOleDb, conn);
            try
            {
                Object o = cmOleDb.ExecuteScalar();
                if ((o) == null)
                {
                    errmsg = "没有记录。";
                    err = true;
                    return 0;
                }
                // This is a direct cast, so the value must be a boxed int. Any other numeric type
                // or DBNull throws, and the call then ends as an error returning 0.
                return (int)o;//use (int) instead of ToInt32()
            }
            catch (Exception objerr)
            {
                errmsg = objerr.Message;
                err = true;
            }
            finally
            {
                cmOleDb.Dispose();
            }
            return 0;
        }
        /// <summary>
        /// 返回一个字符串
        /// </summary>
        /// <param name="strOleDb">The STR OLE db.</param>
        /// <returns></returns>
        public string Execute4String(string strOleDb)
        {
            Open(); 
            if (err)
                return "";
            OleDbCommand cmOleDb = new OleDbCommand(strOleDb, conn);
            try
            {
                Object o = cmOleDb.ExecuteScalar();
                if ((o) == null)
                {
                    errmsg = "没有记录。";
                    err = true;
                    return "";
                }
                // A DBNull result fails the cast and ends as an error returning "".
                return (string)o;//use (string) instead of ToString()
                //null.ToString()错误.
            }
            catch (Exception objerr)
            {
                errmsg = objerr.Message;
                err = true;
            }
            finally
            {
                cmOleDb.Dispose();
            }
            return "";
        }
        /// <summary>
        /// 延时打开数据库连接
        /// </summary>
        public void Open()
        {
            ClearError();
            // A closed connection, whether its Open failed or Close was called, is opened anew.
            if (conn==null || conn.State == System.Data.ConnectionState.Closed)
            {
                conn = new OleDbConnection(connString ?? strConn);
                try
                {
                    conn.Open();
                }
                catch(Exception e)
                {
                    errmsg = e.Message;
                    err = true;
                }
            }

        }
        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
            if(conn != null)
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            if (conn != null)
            {
                conn.Dispose();
                // Setting conn to null lets a later Open create a new connection.
                conn = null;
            }
        }

        #region 核心方法
        /// <summary>
        /// 检查参数是否有注入式攻击
        /// </summary>
        /// <param name="OleDb">The sql.</param>
        /// <returns></returns>
        public static bool check_OleDb(string OleDb)
        {
            // The text is lowercased so "SELECT" also matches. Any ';', quote or "select"
            // substring returns false, including words that merely contain it.
            OleDb = OleDb.ToLower();
            if (OleDb.IndexOf(";") >= 0 || OleDb.IndexOf("'") >= 0 || OleDb.IndexOf("select") >= 0)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
