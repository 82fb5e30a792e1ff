// Stand-in for an Oracle server and System.Data.OracleClient, which needs Oracle's client
// library that can't be had here: the database is the SQLite file named by Data Source=, and
// the dictionary views user_tables and user_views list its tables and views.
using SqliteServer;
using Mono.Data.Sqlite;

namespace System.Data.OracleClient
{
    public class OracleConnection : ServerConnection
    {
        public OracleConnection(string connectionString) : base(connectionString, "Data Source") { }

        public override void Open()
        {
            base.Open();
            new SqliteCommand("create temp view user_tables as select name as table_name from main.sqlite_master where type = 'table' and name not like 'sqlite_%';" +
                "create temp view user_views as select name as view_name from main.sqlite_master where type = 'view'", Inner).ExecuteNonQuery();
        }
    }

    public class OracleCommand : ServerCommand
    {
        public OracleCommand(string sql, OracleConnection conn) : base(sql, conn) { }
    }

    public class OracleDataAdapter : ServerDataAdapter
    {
        public OracleDataAdapter(string sql, OracleConnection conn) : base(sql, conn) { }
    }
}
