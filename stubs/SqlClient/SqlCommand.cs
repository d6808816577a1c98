// Stand-in for SQL Server's client (System.Data.SqlClient): the command wraps MySqlConnector's command
// and turns "[dbo].[usp_Name]" into "usp_Name"; everything else goes straight through.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public class SqlCommand : DbCommand
    {
        private readonly MySqlCommand _command;

        /// <summary>
        /// This stub can only be built around a MySqlCommand, unlike SqlClient's SqlCommand, which
        /// has constructors taking command text and a connection.
        /// </summary>
        public SqlCommand(MySqlCommand command)
        {
            _command = command;
        }

        public override string CommandText
        {
            get => _command.CommandText;
            // Every square bracket is removed, even inside string literals, whereas SqlClient
            // sends the text unchanged.
            set => _command.CommandText = value?.Replace("[dbo].", "").Replace("[", "").Replace("]", "");
        }

        public override int CommandTimeout { get => _command.CommandTimeout; set => _command.CommandTimeout = value; }
        public override CommandType CommandType { get => _command.CommandType; set => _command.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => _command.UpdatedRowSource; set => _command.UpdatedRowSource = value; }
        protected override DbConnection DbConnection { get => _command.Connection; set => _command.Connection = (MySqlConnection)value; }
        protected override DbParameterCollection DbParameterCollection => _command.Parameters;
        protected override DbTransaction DbTransaction { get => _command.Transaction; set => _command.Transaction = (MySqlTransaction)value; }

        public override void Cancel() => _command.Cancel();
        public override void Prepare() => _command.Prepare();
        protected override DbParameter CreateDbParameter() => _command.CreateParameter();

        public override int ExecuteNonQuery() => _command.ExecuteNonQuery();
        public override object ExecuteScalar() => _command.ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => _command.ExecuteReader(behavior);
    }
}
