/*
 * Two MySQL operators. MySqlOperater reuses the Enterprise Library base and differs only in
 * keeping milliseconds in date literals. MySqlOperaterX implements IDbOperater directly with
 * MySql.Data, treating ConnectString as the raw connection text and opening a new connection for
 * each call through MySqlHelper. Its methods check the connection text first, then catch and log
 * only MySqlException, so other errors reach the caller.
 */
using System;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Echo.EDatabase
{
    public class MySqlOperater : EnterpriseOperater
    {
        public override string GetTimeString(DateTime time)
        {
            // The .fff part keeps milliseconds, for example 12:30:05.250, which the other dialects
            // drop.
            return string.Format("'{0}'", time.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }
    }

    public class MySqlOperaterX : IDbOperater
    {
        /// <summary>
        /// Logs under the MySqlOperater type name.
        /// </summary>
        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(MySqlOperater));

        /// <summary>
        /// Raw MySQL connection text; it starts null, so every call throws from CheckConnectString
        /// until it is set.
        /// </summary>
        private string _connectKey = null;
        public string ConnectString
        {
            get { return _connectKey; }
            set { _connectKey = value; }
        }

        private string _configPath = string.Empty;
        public string ConfigPath
        {
            get { return _configPath; }
            set { _configPath = value; }
        }

        public MySqlOperaterX()
        {
        }

        public MySqlOperaterX(string connectString)
        {
            this._connectKey = connectString;
        }

        private void CheckConnectString()
        {
            // A plain Exception is thrown here, which the MySqlException handlers below do not
            // catch.
            if (string.IsNullOrEmpty(_connectKey))
            {
                throw new Exception("连接串未定义");
            }
        }

        public bool CanAccess()
        {
            CheckConnectString();

            MySqlConnection conn = new MySqlConnection(_connectKey);
            // Only a MySqlException counts as unreachable; other failures propagate, and the
            // finally closes the connection either way.
            try
            {
                conn.Open();
                return true;
            }
            catch (MySqlException ex)
            {
                _logger.Error(ex.Message);
            }
            finally
            {
                conn.Close();
            }
            return false;
        }

        /// <summary>
        /// 加载数据到DataTable
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="wheresub"></param>
        /// <param name="ordersub"></param>
        /// <returns></returns>
        public DataTable LoadTable(string tablename, string wheresub, string ordersub)
        {
            CheckConnectString();
            // An empty table name throws before any connection is made.
            if (string.IsNullOrEmpty(tablename))
                throw new Exception("表名称不能为空");

            using (MySqlConnection conn = new MySqlConnection(_connectKey))
            {
                try
                {
                    conn.Open();
                    // Built as in EnterpriseOperater: text is joined, and empty where or order
                    // parts are dropped.
                    string sql = string.Format("select * from {0}", tablename);
                    if (!string.IsNullOrEmpty(wheresub))
                        sql += " where " + wheresub;

                    if (!string.IsNullOrEmpty(ordersub))
                        sql += " order by " + ordersub;

                    DataSet MyDs = MySqlHelper.ExecuteDataset(conn, sql);
                    // First table only; a MySqlException is logged and gives null.
                    if (MyDs != null)
                        return MyDs.Tables[0];

                }
                catch (MySqlException ex)
                {
                    _logger.Error(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
            }
            return null;
        }

        public DataTable LoadTable(string sql)
        {
            return LoadTable(sql, null);
        }

        public DataTable LoadTable(string sql, DbParameter[] parameters)
        {
            CheckConnectString();
            // Empty SQL text throws before connecting.
            if (string.IsNullOrEmpty(sql))
                throw new Exception("表名称不能为空");

            using (MySqlConnection conn = new MySqlConnection(_connectKey))
            {
                try
                {
                    conn.Open();
                    // Parameters must be MySqlParameter objects, such as those from
                    // CreateParameter here; others make the cast in ToMySqlParameters throw
                    // InvalidCastException, which is not caught.
                    DataSet MyDs = MySqlHelper.ExecuteDataset(conn, sql, ToMySqlParameters(parameters));
                    if (MyDs != null)
                        return MyDs.Tables[0];
                }
                catch (MySqlException ex)
                {
                    _logger.Error(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
            }
            return null;
        }

        public void ExecuteNoQuery(string sql)
        {
            ExecuteNonQuery(sql, null);
        }

        public int ExecuteNonQuery(string sql, DbParameter[] parameters)
        {
            CheckConnectString();
            using (MySqlConnection conn = new MySqlConnection(_connectKey))
            {
                try
                {
                    conn.Open();
                    // Returns rows affected; on a MySqlException it is logged and 0 is returned.
                    return MySqlHelper.ExecuteNonQuery(conn, sql, ToMySqlParameters(parameters));
                }
                catch (MySqlException ex)
                {
                    _logger.Error(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Dates become the text that GetTimeString writes.
        /// </summary>
        public DbParameter CreateParameter(string name, object value)
        {
            // Converted through the same ParameterValue as EnterpriseOperater, so dates lose
            // milliseconds.
            return new MySqlParameter(name, EnterpriseOperater.ParameterValue(value));
        }

        private static MySqlParameter[] ToMySqlParameters(DbParameter[] parameters)
        {
            // A null array stays null so MySqlHelper runs the command without parameters.
            return parameters == null ? null : parameters.Cast<MySqlParameter>().ToArray();
        }

        public void ExecuteNoQuerys(string[] sqls)
        {
            CheckConnectString();
            using (MySqlConnection conn = new MySqlConnection(_connectKey))
            {
                try
                {
                    conn.Open();
                    // Statements share one connection without a transaction; the first
                    // MySqlException stops the rest, and earlier ones stay applied.
                    for (int i = 0; i < sqls.Length; i++)
                        MySqlHelper.ExecuteNonQuery(conn, sqls[i], null);
                }
                catch (MySqlException ex)
                {
                    _logger.Error(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        public object ExecuteScalar(string sql)
        {
            CheckConnectString();
            using (MySqlConnection conn = new MySqlConnection(_connectKey))
            {
                try
                {
                    conn.Open();
                    // Null comes back either from the query itself or after a logged
                    // MySqlException.
                    return MySqlHelper.ExecuteScalar(conn, sql, null);
                }
                catch (MySqlException ex)
                {
                    _logger.Error(ex.Message);
                }
                finally
                {
                    conn.Close();
                }
            }
            return null;
        }

        public string GetTimeString(DateTime time)
        {
            // Unlike MySqlOperater, this drops milliseconds.
            return string.Format("'{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Runs the statements in one transaction: a failing one rolls them all back.
        /// </summary>
        public void ExecuteNonQuery(string[] sqls)
        {
            CheckConnectString();
            try
            {
                // ExecuteInTransaction opens, commits or rolls back, and disposes this new
                // connection; only a MySqlException from it is logged here, others propagate.
                EnterpriseOperater.ExecuteInTransaction(new MySqlConnection(_connectKey), sqls);
            }
            catch (MySqlException ex)
            {
                _logger.Error("ExecuteNonQuery:" + ex.Message);
            }
        }

        public void ExecuteNonQueryTransaction(string sql)
        {
            // A single statement goes through the same transaction path; unlike
            // EnterpriseOperater, no shared lock is taken.
            ExecuteNonQuery(new string[] { sql });
        }
    }
}
