/*
 * Wraps one SqlConnection per instance for running SQL text and stored procedures. The Execute
 * methods record failures in Err and ErrMsg instead of throwing. Each Execute method and
 * CreateCommand first calls Open, which clears the previous error and opens a new connection when
 * none is open, so Err describes only the latest call. The RunProc methods catch nothing, so their
 * errors reach the caller as exceptions. MakeParam and its wrappers build the SqlParameter arrays
 * that RunProc takes, and check_sql and check_request scan text for listed substrings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace MyDLL.SQL
{
    /// <summary>
    /// DB 的摘要描述
    /// </summary>
    public class DB : IDisposable
    {
        public SqlConnection conn; //連接對像
        public Type reader = typeof(SqlDataReader); //dataReader類型

        private bool err;           //是否有錯
        private string errmsg = ""; //錯誤消息

        private static string strConn1 = "";
        private static string strConn2 = "";
        private static string strConn3 = "";
        public static string strConn = "";
        /// <summary>
        /// This is null only after the parameterless constructor or DB(null), and Open then falls
        /// back to the shared strConn. An empty string is not null, so an empty connString is used
        /// as is.
        /// </summary>
        private string connString; //本對像的連接字符串，無則用 strConn
        public DB()
        {
        }

        /// <summary>
        /// Degree 2 and 3 pick strConn2 and strConn3. Every other value, including 0, 1 and 4,
        /// picks strConn1.
        /// </summary>
        public DB(int Degree)
        {
            //database degree number.
            //0 just connection string
            //1 mosttly use server
            //2 normal use server
            //3 little use server
            // we therefore neglectd 4 and above.
            if (Degree == 2)
            {
                connString = strConn2;
            }
            else if (Degree == 3)
            {
                connString = strConn3;
            }
            else
            {
                connString = strConn1;
            }
        }

        public DB(string s)
        {
            connString = s;
        }
        //上面是寫構造函數DB();
        //以一無 strConn 連接


        public bool Err
        {
            get
            {
                return err;
            }
        }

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
        //-------------------------封裝的方法
        #region  execute
        public int Execute(string strSQL)
        {
            Open();
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            // CommandTimeout is in seconds, so 3600 is one hour. Execute returns 0 on success and
            // on failure alike, so callers must read Err.
            cmd.CommandTimeout = 3600;
            if (err)
            {
                return 0;
            }
            try
            {
                cmd.ExecuteNonQuery();
                return 0;
            }
            catch (Exception e)
            {
                errmsg = e.Message;
                err = true;
            }
            finally
            {
                cmd.Dispose();
            }
            return 0;
        }
        /// <summary>
        /// On success the connection stays open for the reader, so the caller must close the reader
        /// and call Close or Dispose. On failure it returns null with Err set.
        /// </summary>
        public SqlDataReader Execute4reader(string strSQL) //執行SQL 回傳一個reader
        {
            Open();
            if (err)
            {
                return null;
            }

            SqlCommand cmd = new SqlCommand(strSQL, conn);
            if (err)
            {
                return null;
            }
            // 36000 seconds is ten hours, longer than the other Execute methods allow.
            cmd.CommandTimeout = 36000;
            try
            {
                return cmd.ExecuteReader();
            }
            catch (Exception e)
            {
                errmsg = e.Message;
                err = true;
            }
            finally
            {
                cmd.Dispose();
            }
            return null;
        }

        public int Execute4Int(string strSQL)
        {
            Open();
            if (err)
            {
                return 0;
            }
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            cmd.CommandTimeout = 3600;
            try
            {
                Object obj = cmd.ExecuteScalar(); //第一行的第一列
                // ExecuteScalar gives null when the query returns no rows. A DBNull column value
                // is not null, so it goes on to the cast.
                if (Object.Equals(obj, null))
                {
                    errmsg = "没有记录。";
                    err = true;
                    return 0;
                }
                // A direct cast needs a boxed int. A bigint, decimal or DBNull result throws, and
                // the call ends with Err set and 0 returned.
                return (int)obj;
            }
            catch (Exception e)
            {
                errmsg = e.Message;
                err = true;
            }
            finally
            {
                cmd.Dispose();
            }
            return 0;
        }

        public string Execute4String(string strSQL)
        {
            Open();
            if (err)
            {
                return "";
            }
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            cmd.CommandTimeout = 3600;
            try
            {
                Object obj = cmd.ExecuteScalar(); //第一行的第一列
                if (Object.Equals(obj, null))
                {
                    errmsg = "没有记录。";
                    err = true;
                    return "";
                }
                // ToString turns any scalar into text and DBNull into "", so an empty result can
                // mean a null value as well as an error. Check Err to tell them apart.
                return obj.ToString();
            }
            catch (Exception e)
            {
                errmsg = e.Message;
                err = true;
            }
            finally
            {
                cmd.Dispose();
            }
            return "";
        }
        #endregion

        #region 執行存貯過程 procName
        public int RunProc(string procName)
        {
            // If Open fails, err is set, the command still runs and ExecuteNonQuery throws.
            // Nothing here catches, so procedure errors also reach the caller.
            SqlCommand cmd = CreateCommand(procName, null);
            cmd.ExecuteNonQuery();
            // This reads the procedure's RETURN status through the parameter named ReturnValue,
            // which CreateCommand appends to every command.
            return (int)cmd.Parameters["ReturnValue"].Value;
        }
        public int RunProc(string procName, SqlParameter[] prams)
        {
            SqlCommand cmd = CreateCommand(procName, prams);
            cmd.ExecuteNonQuery();
            return (int)cmd.Parameters["ReturnValue"].Value;
        }

        public void RunProc(string procName, out SqlDataReader dataReader)
        {
            SqlCommand cmd = CreateCommand(procName, null);
            // CloseConnection makes closing the reader close conn too. The next Open then sees the
            // Closed state and opens a new connection.
            dataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public void RunProc(string procName, SqlParameter[] prams, out SqlDataReader dataReader)
        {
            SqlCommand cmd = CreateCommand(procName, prams);
            dataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public SqlCommand CreateCommand(string procName, SqlParameter[] prams)
        {
            Open();
            SqlCommand cmd = new SqlCommand(procName, conn);
            // StoredProcedure makes procName the name of a procedure rather than SQL text.
            cmd.CommandType = CommandType.StoredProcedure;
            if (prams != null)
            {
                foreach (SqlParameter parameter in prams)
                {
                    // Each parameter is added as given. A SqlParameter can belong to only one
                    // command, so the same array needs new parameters before it can be passed to a
                    // second call.
                    cmd.Parameters.Add(parameter);
                }
            }
            // This parameter is added last, with Direction ReturnValue, so its Value holds the
            // procedure's RETURN status once the command has run.
            cmd.Parameters.Add(new SqlParameter("ReturnValue", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, 0, 0, string.Empty, DataRowVersion.Default, null));
            return cmd;
        }
        #endregion

        #region 打開數據庫
        public void Open()
        {
            ClearError();
            // A connection that failed to open or was closed, including by a reader opened with
            // CloseConnection, is replaced by a new one. An open connection is reused.
            if (conn == null || conn.State == ConnectionState.Closed)
            {
                conn = new SqlConnection(connString ?? strConn);
                try
                {
                    conn.Open();
                }
                catch (Exception e)
                {
                    errmsg = e.Message;
                    err = true;
                }
            }
        }
        #endregion

        #region 關閉數據庫
        public void Close()
        {
            if (conn != null)
                conn.Close();
        }
        #endregion

        #region IDisposable 成員
        /// <summary>
        /// Setting conn to null lets a later Open on the same instance create a new connection.
        /// </summary>
        public void Dispose()
        {
            if (conn != null)
            {
                conn.Dispose();
                conn = null;
            }
        }
        #endregion

        /// <summary>
        /// 生成一個輸入參數
        /// </summary>
        /// <param name="ParamName">參數名</param>
        /// <param name="DbType">參數類型</param>
        /// <param name="Size">參數大小</param>
        /// <param name="Value">參數值</param>
        /// <returns>新的 parameter 對像</returns>
        public SqlParameter MakeInParam(string ParamName, SqlDbType DbType, Int32 Size, Object Value)
        {
            return MakeParam(ParamName, DbType, Size, ParameterDirection.Input, Value);
        }

        /// <summary>
        /// 生成一個輸出參數
        /// </summary>
        /// <param name="ParamName">參數名</param>
        /// <param name="DbType">參數類型</param>
        /// <param name="Size">參數大小</param>
        /// <returns>新的 parameter 對像</returns>
        public SqlParameter MakeOutParam(string ParamName, SqlDbType DbType, Int32 Size)
        {
            return MakeParam(ParamName, DbType, Size, ParameterDirection.Output, null);
        }


        /// <summary>
        /// 生成存儲過程連接參數
        /// </summary>
        /// <param name="ParamName">參數名</param>
        /// <param name="DbType">參數類型</param>
        /// <param name="Size">參數大小</param>
        /// <param name="Direction">參數方向</param>
        /// <param name="Value">參數值</param>
        /// <returns>新的 parameter 對像</returns>
        public SqlParameter MakeParam(string ParamName, SqlDbType DbType, Int32 Size, ParameterDirection Direction, object Value)
        {
            SqlParameter param;
            // MakeInParam("@name", SqlDbType.NVarChar, 50, v) gets Size 50, while a Size of 0 or
            // less uses the constructor without a size.
            if (Size > 0)
            {
                param = new SqlParameter(ParamName, DbType, Size);
            }
            else
            {
                param = new SqlParameter(ParamName, DbType);
            }

            param.Direction = Direction;
            // Value is skipped only for an Output parameter with a null Value, as MakeOutParam
            // passes. Input, InputOutput and non-null Output values are all assigned.
            if (!(Direction == ParameterDirection.Output && Value == null))
            {
                param.Value = Value;
            }

            return param;
        }

        //檢測sql語句中的敏感字符
        public static bool check_sql(string sql)
        {
            // Lowercasing makes the match case-insensitive. Any listed substring returns false,
            // even inside a longer word, so "updated", "executive" and "O'Neil" all fail.
            sql = sql.ToLower();

            if (sql.IndexOf(";") >= 0 || sql.IndexOf("'") >= 0 || sql.IndexOf("select") >= 0 || sql.IndexOf("update") >= 0 || sql.IndexOf("insert") >= 0 || sql.IndexOf("delete") >= 0 || sql.IndexOf("exec") >= 0)
            {
                return false;
            }
            return true;
        }

        public static bool check_request()
        {
            // This is the same list as check_sql, split on '|' into seven substrings.
            string sql = "'|;|select|update|insert|delete|exec";

            string[] sqls = sql.Split('|');
            HttpRequest req = HttpContext.Current.Request;

            for (int i = 0; i < req.QueryString.Count; i++)
            {
                // Only query-string values are checked, not their keys.
                string str = req.QueryString[i].ToLower();
                foreach (string s in sqls)
                {
                    if (str.IndexOf(s) >= 0)
                    {
                        return false;
                    }
                }
            }

            for (int i = 0; i < req.Form.AllKeys.Length; i++)
            {
                string key = req.Form.GetKey(i);
                // Form fields whose key starts with "_" are skipped, for example the __VIEWSTATE
                // and __EVENTVALIDATION hidden fields of ASP.NET.
                if (key.StartsWith("_")) continue;
                string str = req.Form[i].ToLower();
                foreach (string s in sqls)
                {
                    if (str.IndexOf(s) >= 0)
                    {
                        return false;
                    }
                }
            }

            // The result is true only when no checked value contains a listed substring, since the
            // first match returns false.
            return true;
        }
    }
}
