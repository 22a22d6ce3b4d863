// Stand-in for Devart dotConnect for PostgreSQL (Devart.Data.PostgreSql), which no registry here serves.
// PgSqlConnection hands on to Npgsql; its commands send string parameters untyped, as Devart does,
// so that PostgreSQL gives them the column's type (jsonb, varchar, ...) as it does a quoted literal.
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace Devart.Data.PostgreSql
{
    public class PgSqlConnection : DbConnection
    {
        private readonly NpgsqlConnection connection;

        public PgSqlConnection(string connectionString)
        {
            connection = new NpgsqlConnection(connectionString);
        }

        public override string ConnectionString { get => connection.ConnectionString; set => connection.ConnectionString = value; }
        public override string Database => connection.Database;
        public override string DataSource => connection.DataSource;
        public override string ServerVersion => connection.ServerVersion;
        public override ConnectionState State => connection.State;

        public override void ChangeDatabase(string databaseName) => connection.ChangeDatabase(databaseName);
        public override void Open() => connection.Open();
        public override void Close() => connection.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => connection.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new PgSqlCommand { Connection = connection };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                connection.Dispose();
            base.Dispose(disposing);
        }
    }

    internal class PgSqlCommand : NpgsqlCommand
    {
        private void SendStringsUntyped()
        {
            foreach (NpgsqlParameter parameter in Parameters)
                if (parameter.DbType == DbType.String || parameter.DbType == DbType.AnsiString)
                    parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SendStringsUntyped();
            return base.ExecuteDbDataReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            SendStringsUntyped();
            return base.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            SendStringsUntyped();
            return base.ExecuteScalar();
        }
    }
}
