/*
 * Shared Enterprise Library implementation of IDbOperater: each call resolves a Database from
 * configuration by the stored entry name, runs plain SQL text, and either returns data or logs the
 * failure to log4net instead of throwing. Subclasses supply only GetTimeString, the date literal
 * for their SQL dialect. Multi-statement work comes in two forms: ExecuteNoQuerys runs statements
 * one by one and skips failures, while ExecuteNonQuery(string[]) goes through ExecuteInTransaction
 * so one failure undoes all. ExecuteInTransaction and ParameterValue are also reused by
 * MySqlOperaterX.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Echo.EDatabase
{
    /// <summary>
    /// 企业库操作基类
    /// </summary> 
    public abstract class EnterpriseOperater:IDbOperater
    {
        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(EnterpriseOperater));

        /// <summary>
        /// Name of a connection entry, not the connection text; empty selects the configured
        /// default database in GetDatabase.
        /// </summary>
        private string _connectKey = string.Empty;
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

        public EnterpriseOperater()
        {
        }

        public EnterpriseOperater(string connectKey)
        {
            this._connectKey = connectKey;
        }

        public EnterpriseOperater(string path, string connectKey)
        {
            this._configPath = path;
            this._connectKey = connectKey;
        }

        public bool CanAccess()
        {
            Database db;
            try
            {
                db = GetDatabase();
                // Opening and disposing a connection is the whole check; any exception, including
                // a missing configuration entry, is logged and gives false.
                using (DbConnection conn = db.CreateConnection())
                    conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error("CanAccess:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Static, so one lock is shared by every instance of every subclass; it serializes only
        /// the execute step in ExecuteNonQueryTransaction.
        /// </summary>
        private static readonly object _transactionLock = new object();

        private Database GetDatabase()
        {
            // An empty key asks DatabaseFactory for the default database named in configuration.
            if (string.IsNullOrEmpty(_connectKey))
                return DatabaseFactory.CreateDatabase();
            else
                return DatabaseFactory.CreateDatabase(_connectKey);
        }

        /// <summary>
        /// 加载表格数据
        /// </summary>
        /// <param name="tablename">查询列表</param>
        /// <param name="wheresub">条件语句</param>
        /// <param name="ordersub">排序语句</param>
        /// <returns></returns>
        public DataTable LoadTable(string tablename, string wheresub, string ordersub)
        {
            try
            {
                Database enterpriseDb = GetDatabase();

                // Parts are joined as text: table t, where a=1 and order b give select * from t
                // where a=1 order by b; empty where or order parts are dropped.
                string sql = string.Format("select * from {0}", tablename);
                if (!string.IsNullOrEmpty(wheresub))
                    sql += " where " + wheresub;

                if (!string.IsNullOrEmpty(ordersub))
                    sql += " order by " + ordersub;

                DbCommand dbCommand = enterpriseDb.GetSqlStringCommand(sql);
                DataSet objDataSet = enterpriseDb.ExecuteDataSet(dbCommand);

                // Only the first result table is returned; on failure the table name and message
                // are logged and the caller sees only null.
                if (objDataSet != null)
                    return objDataSet.Tables[0];
            }
            catch (Exception ex)
            {
                _logger.Error("LoadTable:" + tablename + ex.Message);
            }
            
            return null;
        }

        /// <summary>
        /// 执行指定SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable LoadTable(string sql)
        {
            // Passes null parameters, which the overload below skips.
            return LoadTable(sql, null);
        }

        /// <summary>
        /// 执行指定SQL语句，值以参数传入
        /// </summary>
        public DataTable LoadTable(string sql, DbParameter[] parameters)
        {
            try
            {
                // Resolves the Database through the Enterprise Library container by _connectKey
                // rather than through GetDatabase.
                Database enterpriseDb = EnterpriseLibraryContainer.Current.GetInstance<Database>(_connectKey);
                DbCommand dbCommand = enterpriseDb.GetSqlStringCommand(sql);
                if (parameters != null)
                    dbCommand.Parameters.AddRange(parameters);
                DataSet objDataSet = enterpriseDb.ExecuteDataSet(dbCommand);

                if (objDataSet != null)
                    return objDataSet.Tables[0];
            }
            catch (Exception ex)
            {
                _logger.Error("LoadTable:" + sql + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// 执行指定SQL语句，无返回
        /// </summary>
        /// <param name="sql">指定SQL语句</param>
        public void ExecuteNoQuery(string sql)
        {
            try
            {
                Database enterpriseDb = GetDatabase();
                DbCommand dbCommand = enterpriseDb.GetSqlStringCommand(sql);
                enterpriseDb.ExecuteNonQuery(dbCommand);
                // Blocks the calling thread for about a millisecond after each statement.
                System.Threading.Thread.Sleep(1);
            }
            catch (Exception ex)
            {
                _logger.Error("ExecuteNoQuery:" + sql + ex.Message);
            }
        }

        /// <summary>
        /// 执行指定SQL语句组，无返回
        /// </summary>
        /// <param name="sqls">指定SQL语句组</param>
        public void ExecuteNoQuerys(string[] sqls)
        {
            try
            {
                Database enterpriseDb = GetDatabase();

                // No transaction: each statement has its own try, so a failing one is logged and
                // the rest still run; a null array is caught by the outer handler.
                for (int i = 0; i < sqls.Length; i++)
                {
                    try
                    {
                        DbCommand dbCommand = enterpriseDb.GetSqlStringCommand(sqls[i]);
                        enterpriseDb.ExecuteNonQuery(dbCommand);
                    }
                    catch(Exception exx)
                    {
                        _logger.Error("ExecuteNoQuerys:" + exx.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("ExecuteNoQuerys:" + ex.Message);
            }
        }

        /// <summary>
        /// 执行指定SQL语句，返回结果集中首行首列的值
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public object ExecuteScalar(string sql)
        {
            try
            {
                Database enterpriseDb = GetDatabase();
                DbCommand dbCommand = enterpriseDb.GetSqlStringCommand(sql);
                // A failure returns null, the same as a query that yields no rows.
                return enterpriseDb.ExecuteScalar(dbCommand);
            }
            catch (Exception ex)
            {
                _logger.Error("ExecuteScalar:" + sql + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// 执行指定SQL语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql, DbParameter[] parameters)
        {
            int retVal = 0;
            try
            {
                Database enterpriseDb = GetDatabase();
                DbCommand dbCommand = enterpriseDb.GetSqlStringCommand(sql);
                // parameters must not be null: AddRange then throws, which is logged and leaves
                // the result at 0.
                dbCommand.Parameters.AddRange(parameters);
                retVal = enterpriseDb.ExecuteNonQuery(dbCommand);
            }
            catch (Exception ex)
            {
                _logger.Error("ExecuteNonQuery:" + sql + ex.Message);
            }

            // Rows affected, or 0 on any failure.
            return retVal;
        }

        /// <summary>
        /// 创建参数，时间存为GetTimeString所写的文本
        /// </summary>
        public DbParameter CreateParameter(string name, object value)
        {
            // An empty command is made only to obtain a parameter object of the configured
            // provider's type.
            DbParameter parameter = GetDatabase().GetSqlStringCommand(string.Empty).CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = ParameterValue(value);
            return parameter;
        }

        /// <summary>
        /// 参数值：时间存为GetTimeString所写的文本，其余不变
        /// </summary>
        internal static object ParameterValue(object value)
        {
            // Dates become yyyy-MM-dd HH:mm:ss text without quotes or milliseconds; null and other
            // values pass through unchanged.
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : value;
        }

        /// <summary>
        /// 执行指定SQL语句组，无返回：在一个事务中执行，一条失败则全部回滚
        /// </summary>
        /// <param name="sqls"></param>
        public void ExecuteNonQuery(string[] sqls)
        {
            #region
            try
            {
                // The connection is created here and disposed by ExecuteInTransaction; its
                // rethrown error is logged and not passed to the caller.
                ExecuteInTransaction(GetDatabase().CreateConnection(), sqls);
            }
            catch (Exception ex)
            {
                _logger.Error("ExecuteNonQuery:" + ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// 在一个事务中执行SQL语句组：一条失败则全部回滚，并抛出其异常
        /// </summary>
        internal static void ExecuteInTransaction(DbConnection conn, string[] sqls)
        {
            // Takes ownership of conn: it is opened here and disposed on every path.
            using (conn)
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // An empty array still opens the connection and commits an empty transaction.
                    foreach (string sql in sqls)
                    {
                        DbCommand cmd = conn.CreateCommand();
                        cmd.Transaction = trans;
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                    trans.Commit();
                }
                catch
                {
                    trans.Rollback();
                    // Rolls back before rethrowing, so callers see the original exception after
                    // nothing has been kept.
                    throw;
                }
            }
        }

        /// <summary>
        /// 启用事务的数据库处理
        /// </summary>
        /// <param name="sql"></param>
        public void ExecuteNonQueryTransaction(string sql)
        {
            try
            {
                // One statement in its own transaction; a failure while executing is logged and
                // rolled back, not thrown.
                Database enterpriseDb = EnterpriseLibraryContainer.Current.GetInstance<Database>(_connectKey);
                using (DbConnection conn = enterpriseDb.CreateConnection())
                {
                    conn.Open();
                    DbTransaction trans = conn.BeginTransaction();
                    try
                    {
                        DbCommand cmd1 = conn.CreateCommand();
                        cmd1.Transaction = trans;

                        cmd1.CommandText = sql;

                        // The lock covers only the execute; opening, commit and rollback run
                        // outside it.
                        lock (_transactionLock)
                        {
                            cmd1.ExecuteNonQuery();
                        }

                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("ExecuteNonQueryTransaction:插入失败：" + sql + ex.Message);
                        trans.Rollback();
                    }
                    conn.Close();
                }
            }
            catch (Exception exOpen)
            {
                _logger.Error("ExecuteNonQueryTransaction:" + exOpen.Message);
            }
        }

        /// <summary>
        /// Returns a date as a literal for this dialect, ready to splice into SQL text.
        /// </summary>
        public abstract string GetTimeString(DateTime time);
    }
}
