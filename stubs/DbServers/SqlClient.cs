// Stand-in for SQL Server and its ADO.NET provider System.Data.SqlClient, which need a server
// that can't be had here: the database is the SQLite file named by Database=.
using SqliteServer;

namespace System.Data.SqlClient
{
    public class SqlConnection : ServerConnection
    {
        public SqlConnection(string connectionString) : base(connectionString, "Database") { }

        public override DataTable GetSchema(string collectionName)
        {
            return Names(collectionName == "Views" ? "view" : "table");
        }
    }

    public class SqlCommand : ServerCommand
    {
        public SqlCommand(string sql, SqlConnection conn) : base(sql, conn) { }
    }

    public class SqlDataAdapter : ServerDataAdapter
    {
        public SqlDataAdapter(string sql, SqlConnection conn) : base(sql, conn) { }
    }
}
