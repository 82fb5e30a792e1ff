// Stand-in for an Access database and its ADO.NET provider System.Data.OleDb, whose Jet
// provider can't be had here: the database is the SQLite file named by Data Source=.
using SqliteServer;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection : ServerConnection
    {
        public OleDbConnection(string connectionString) : base(connectionString, "Data Source") { }

        /// <summary>
        /// Only OleDbSchemaGuid.Tables is served; the fourth restriction picks "TABLE" or "VIEW".
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            return Names((string)restrictions[3] == "VIEW" ? "view" : "table");
        }
    }

    public class OleDbCommand : ServerCommand
    {
        public OleDbCommand(string sql, OleDbConnection conn) : base(sql, conn) { }
    }

    public class OleDbDataAdapter : ServerDataAdapter
    {
        public OleDbDataAdapter(string sql, OleDbConnection conn) : base(sql, conn) { }
    }
}
