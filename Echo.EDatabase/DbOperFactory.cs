/*
 * Picks an IDbOperater for a named connection from the application's configuration, choosing the
 * implementation by the provider name of that connection string entry. GetDbOper() first
 * configures log4net and reads the default database name from the dataConfiguration section; both
 * overloads then go through GetDbOperByName. The returned operator holds the entry name, not the
 * connection text, and resolves it later through Enterprise Library. A null result means the entry
 * could not be read or its provider is not recognised.
 */
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using System.Configuration;
using log4net;
using log4net.Config;

namespace Echo.EDatabase
{
    public class DbOperFactory
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(DbOperFactory));

        /// <summary>
        /// 获取默认的数据库
        /// </summary>
        /// <returns></returns>
        public static IDbOperater GetDbOper()
        {
            XmlConfigurator.Configure();
            // Needs a dataConfiguration section in the configuration file; its DefaultDatabase
            // names a connectionStrings entry.
            DatabaseSettings ds = ConfigurationManager.GetSection("dataConfiguration") as DatabaseSettings;
            return GetDbOperByName(ds.DefaultDatabase);
        }

        /// <summary>
        /// 获取指定名称的数据库
        /// </summary>
        /// <param name="connName"></param>
        /// <returns></returns>
        public static IDbOperater GetDbOper(string connName)
        {
            return GetDbOperByName(connName);
        }

        /// <summary>
        /// 获取数据库操作器
        /// </summary>
        /// <param name="connName">连接串名称</param>
        /// <returns></returns>
        private static IDbOperater GetDbOperByName(string connName)
        {
            ConnectionStringSettingsCollection collection = ConfigurationManager.ConnectionStrings;

            try{
                ConnectionStringSettings connSetting = collection[connName];
                // MySQL must be tested before SqlClient, because a provider name containing
                // MySqlClient also contains SqlClient and would otherwise map to MsSqlOperater.
                if (connSetting.ProviderName.Contains("MySqlClient"))
                {
                    IDbOperater mySqlOper = new MySqlOperater();
                    mySqlOper.ConnectString = connName;
                    return mySqlOper;
                }
                if (connSetting.ProviderName.Contains("SqlClient"))
                {
                    IDbOperater msSqlOper = new MsSqlOperater();
                    msSqlOper.ConnectString = connName;
                    return msSqlOper;

                }
                if (connSetting.ProviderName.Contains("OracleClient"))
                {
                    IDbOperater orclOper = new OracleOperater();
                    orclOper.ConnectString = connName;
                    return orclOper;

                }
                if (connSetting.ProviderName.Contains("SQLite"))
                {
                    IDbOperater sqliteOper = new SQLiteOperater();
                    sqliteOper.ConnectString = connName;
                    _logger.DebugFormat("准备连接数据库:{0}", "SQLite");
                    return sqliteOper;

                }
            }
            catch(Exception ex){
                // A missing entry makes connSetting null, so reading ProviderName throws and lands
                // here: the message is logged at debug level and null is returned.
                _logger.DebugFormat("准备连接数据库:{0}错误", ex.Message);
                return null;
            }
            return null;
        }
    }
}
