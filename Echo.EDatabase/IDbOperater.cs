/*
 * Contract for the database operators handed out by DbOperFactory: connection settings, queries
 * returning DataTables, non-query and scalar calls, parameter creation and dialect-specific date
 * literals.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Echo.EDatabase
{
    public interface IDbOperater
    {
        /// <summary>
        /// Holds a configuration entry name for EnterpriseOperater subclasses but raw connection
        /// text for MySqlOperaterX.
        /// </summary>
        string ConnectString { get; set; }
        string ConfigPath { get; set; }

        #region 数据库基本操作
        bool CanAccess();
        DataTable LoadTable(string tablename, string wheresub, string ordersub);
        DataTable LoadTable(string sql);
        DataTable LoadTable(string sql, DbParameter[] parameters);
        void ExecuteNoQuery(string sql);
        void ExecuteNonQueryTransaction(string sql);
        void ExecuteNoQuerys(string[] sqls);
        void ExecuteNonQuery(string[] sqls);
        int ExecuteNonQuery(string sql, DbParameter[] parameters);
        object ExecuteScalar(string sql);
        DbParameter CreateParameter(string name, object value);
        string GetTimeString(DateTime time);
        #endregion
    }
}
