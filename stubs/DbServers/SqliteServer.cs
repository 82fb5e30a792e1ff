// Stand-in for a database server: the common part of the SQL Server, Oracle and Access
// stand-ins. The database is the SQLite file that the connection string names under fileKey;
// the SQL work is handed to Mono.Data.Sqlite. A file that doesn't exist is refused, as a real
// server refuses an unknown database; user and password are taken and not checked.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqliteServer
{
    public abstract class ServerConnection : DbConnection
    {
        string connectionString;
        readonly string fileKey;
        internal SqliteConnection Inner;

        protected ServerConnection(string connectionString, string fileKey)
        {
            this.connectionString = connectionString;
            this.fileKey = fileKey;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public override string Database { get { return DataSource; } }

        public override string DataSource
        {
            get
            {
                DbConnectionStringBuilder b = new DbConnectionStringBuilder();
                b.ConnectionString = connectionString;
                return (string)b[fileKey];
            }
        }

        public override string ServerVersion { get { return SqliteConnection.SQLiteVersion; } }

        public override ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public override void Open()
        {
            SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
            b.DataSource = DataSource;
            b.FailIfMissing = true;
            Inner = new SqliteConnection(b.ToString());
            Inner.Open();
        }

        public override void Close()
        {
            if (Inner != null)
                Inner.Dispose();
            Inner = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// TABLE_NAME of each table or view ("table" or "view") in the database.
        /// </summary>
        protected DataTable Names(string type)
        {
            SqliteCommand cmd = new SqliteCommand("select name as TABLE_NAME from sqlite_master where type = @type and name not like 'sqlite_%' order by name", Inner);
            cmd.Parameters.AddWithValue("@type", type);
            DataTable dt = new DataTable();
            new SqliteDataAdapter(cmd).Fill(dt);
            return dt;
        }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
        protected override DbCommand CreateDbCommand() { throw new NotSupportedException(); }
    }

    public abstract class ServerCommand
    {
        readonly SqliteCommand inner;

        protected ServerCommand(string sql, ServerConnection conn)
        {
            inner = new SqliteCommand(sql, conn.Inner);
        }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public object ExecuteScalar() { return inner.ExecuteScalar(); }
    }

    public abstract class ServerDataAdapter
    {
        readonly SqliteDataAdapter inner;

        protected ServerDataAdapter(string sql, ServerConnection conn)
        {
            inner = new SqliteDataAdapter(sql, conn.Inner);
        }

        public int Fill(DataTable dataTable) { return inner.Fill(dataTable); }
        public int Fill(DataSet dataSet) { return inner.Fill(dataSet); }
    }
}
