// Stand-in for SQL Server's client (System.Data.SqlClient): SQL Server can't run here, so this
// SqlConnection wraps MySqlConnector's connection to MariaDB. Everything goes straight through.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public class SqlConnection : DbConnection
    {
        private readonly MySqlConnection _connection;

        public SqlConnection(string connectionString)
        {
            // MySqlConnector parses this string, so it needs that library's keywords, not the SQL
            // Server ones that SqlClient expects.
            _connection = new MySqlConnection(connectionString);
        }

        public override string ConnectionString
        {
            get => _connection.ConnectionString;
            set => _connection.ConnectionString = value;
        }

        public override string Database => _connection.Database;
        public override string DataSource => _connection.DataSource;
        public override string ServerVersion => _connection.ServerVersion;
        public override ConnectionState State => _connection.State;

        public override void ChangeDatabase(string databaseName) => _connection.ChangeDatabase(databaseName);
        public override void Open() => _connection.Open();
        public override void Close() => _connection.Close();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _connection.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => new SqlCommand(_connection.CreateCommand());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _connection.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
