using System;
using System.Data;

namespace Echo.EDatabase
{
    public interface IDbOperater
    {
        string ConnectString { get; set; }
        string ConfigPath { get; set; }

        #region 数据库基本操作
        bool CanAccess();
        DataTable LoadTable(string tablename, string wheresub, string ordersub);
        DataTable LoadTable(string sql);
        void ExecuteNoQuery(string sql);
        void ExecuteNonQueryTransaction(string sql);
        void ExecuteNoQuerys(string[] sqls);
        void ExecuteNonQuery(string[] sqls);
        object ExecuteScalar(string sql);
        string GetTimeString(DateTime time);
        #endregion
    }
}
