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
            return collectionName == "Views" ? Names("view") : GetSchema(collectionName, new string[4]);
        }

        /// <summary>
        /// As on the server, "Tables" lists views as well unless the fourth restriction, the table
        /// type, is "BASE TABLE".
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            DataTable dt = Names("table");
            if (restrictionValues[3] != "BASE TABLE")
                dt.Merge(Names("view"));
            return dt;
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
