/*
 * SQLite dialect of EnterpriseOperater, chosen by DbOperFactory for providers containing SQLite:
 * dates are written as quoted 'yyyy-MM-dd HH:mm:ss' text.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace Echo.EDatabase
{
    public class SQLiteOperater : EnterpriseOperater
    {
        public override string GetTimeString(DateTime time)
        {
            return string.Format("'{0}'", time.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(SQLiteOperater));

        /// <summary>
        /// This class's own key and property hide the base ConnectString; the inherited query
        /// methods read the base class's key, which DbOperFactory sets through IDbOperater.
        /// </summary>
        private string _connectKey = null;
        public string ConnectString
        {
            get { return _connectKey; }
            set { _connectKey = value; }
        }

        private string _configPath = string.Empty;

        private void CheckConnectString()
        {
            // Throws when this class's own key is empty, otherwise logs the key at debug level.
            if (string.IsNullOrEmpty(_connectKey))
            {
                throw new Exception("连接串未定义");
            }
            _logger.DebugFormat("数据库连接串为:{0}", _connectKey);
        }

        public SQLiteOperater(string connectString)
        {
            this._connectKey = connectString;
        }

        public SQLiteOperater()
        {
        }
    }

}
