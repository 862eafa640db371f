/*
 * SQL Server dialect of EnterpriseOperater: dates are written as quoted 'yyyy-MM-dd HH:mm:ss'
 * string literals.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace Echo.EDatabase
{
    public class MsSqlOperater:EnterpriseOperater
    {
        public override string GetTimeString(DateTime time)
        {
            return string.Format("'{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
