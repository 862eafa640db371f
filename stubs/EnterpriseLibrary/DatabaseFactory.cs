// Stand-in for Enterprise Library Data's DatabaseFactory (the library is not served here): builds a
// Database from connectionStrings[name] and DbProviderFactories.GetFactory(providerName).
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>The defaultDatabase of the dataConfiguration section.</summary>
        public static Database CreateDatabase()
        {
            DatabaseSettings ds = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
            return CreateDatabase(ds.DefaultDatabase);
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[name];
            if (cs == null)
                throw new ConfigurationErrorsException("No connection string named " + name);
            return new Database(cs.ConnectionString, DbProviderFactories.GetFactory(cs.ProviderName));
        }
    }
}
