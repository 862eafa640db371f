// Stand-in for Enterprise Library Data's Database (the library is not served here): runs each
// command on a connection of its own through the ADO.NET provider of its connection string.
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// In Enterprise Library, Database is abstract and its concrete subclasses do the work. This
    /// stub is itself concrete and takes the connection string and provider factory directly.
    /// </summary>
    public class Database
    {
        private readonly string _connectionString;
        private readonly DbProviderFactory _factory;

        public Database(string connectionString, DbProviderFactory factory)
        {
            _connectionString = connectionString;
            _factory = factory;
        }

        public DbConnection CreateConnection()
        {
            DbConnection conn = _factory.CreateConnection();
            conn.ConnectionString = _connectionString;
            return conn;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand cmd = _factory.CreateCommand();
            cmd.CommandText = query;
            cmd.CommandType = CommandType.Text;
            return cmd;
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (DbConnection conn = Open(command))
            using (DbDataAdapter adapter = _factory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteScalar();
            }
        }

        private DbConnection Open(DbCommand command)
        {
            DbConnection conn = CreateConnection();
            conn.Open();
            command.Connection = conn;
            return conn;
        }
    }
}
