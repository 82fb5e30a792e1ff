/*
 * Tests the QDataDB driver against SQLite database files reached through its sql, Oracle and
 * Access connection types. Each test gets its own file from MakeDatabase, so writes in one never
 * reach another. Covered are opening by connection string, listing tables and views, queries,
 * writes and scalars, refusals in Open and in the constructor, a connection handed in by the
 * caller, and the IDataOperate helper. The ds alias names the assembly whose SqlConnection is
 * handed in.
 */
extern alias ds;
using System;
using System.IO;
using IQData;
using Mono.Data.Sqlite;
using QData.Net.Dataset;
using Xunit;

namespace DriverTests
{
    public class DatabaseDriverTests
    {
        static string MakeDatabase()
        {
            // A GUID in the name keeps each file unique; student holds Ann 30 and Bob 41, so the
            // adults view (age over 35) starts with only Bob.
            string file = Path.Combine(Path.GetTempPath(), "qdb" + Guid.NewGuid().ToString("n") + ".db");
            using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
            {
                c.Open();
                new SqliteCommand("create table student(name text, age integer);" +
                    "insert into student values('Ann', 30);" +
                    "insert into student values('Bob', 41);" +
                    "create view adults as select name from student where age > 35", c).ExecuteNonQuery();
            }
            return file;
        }

        /// <summary>
        /// Access and sql carry the file under Initial Catalog, Oracle under Data Source; view
        /// names are expected with "(View)" for Access and sql only, and IsOracle only for Oracle.
        /// </summary>
        [Theory]
        [InlineData("DotNetDBType=Access;Initial Catalog={0};User ID=Admin;Password=;", "adults(View)", false)]
        [InlineData("DotNetDBType=sql;Data Source=localhost;Initial Catalog={0};User ID=sa;Password=x;", "adults(View)", false)]
        [InlineData("DotNetDBType=Oracle;Data Source={0};User ID=scott;Password=tiger;", "adults", true)]
        public void OpenListsTablesAndExecuteReadsAndWrites(string connStr, string view, bool isOracle)
        {
            IQConnection conn = new QDataDB();
            conn.ConnStr = string.Format(connStr, MakeDatabase());
            conn.Open();
            Assert.Equal(isOracle, conn.IsOracle);
            Assert.Equal(2, conn.TableCount);
            Assert.Equal("student", conn.get_TableName(0));
            Assert.Equal(view, conn.get_TableName(1));

            IQRecordset rs = conn.Execute("select * from student order by age");
            Assert.Equal(2, rs.RecordCount);
            // The column is "name" but "NAME" finds it, so field lookup must ignore case.
            Assert.Equal("Ann", rs.Fields.get_Item("NAME").Value);
            conn.ExecuteNonQuery("insert into student values('Cid', 52)");
            // After Cid (52) is inserted the view holds Bob and Cid; ordered by name, MoveLast
            // lands on Cid.
            rs = conn.Execute("select name from adults order by name");
            Assert.Equal(2, rs.RecordCount);
            rs.MoveLast();
            Assert.Equal("Cid", rs.get_Collect(0));
            // SQLite's count(*) comes back as a 64-bit integer, hence 3L.
            Assert.Equal(3L, conn.ExecuteToOneValue("select count(*) from student"));
            conn.Close();
            // After Close, get_TableName gives an empty string instead of throwing.
            Assert.Equal(string.Empty, conn.get_TableName(0));
        }

        [Fact]
        public void OpenRefusesASecondOpenAnUnknownTypeAndAMissingFile()
        {
            IQConnection conn = new QDataDB();
            conn.ConnStr = "DotNetDBType=sql;Initial Catalog=" + MakeDatabase() + ";";
            conn.Open();
            // Assert.Throws needs exactly Exception, not a subclass, for the second Open and the
            // unknown db2 type; the missing file uses ThrowsAny because its exception comes from
            // the provider.
            Assert.Throws<Exception>(() => conn.Open());

            conn = new QDataDB();
            conn.ConnStr = "DotNetDBType=db2;Initial Catalog=" + MakeDatabase() + ";";
            Assert.Throws<Exception>(() => conn.Open());

            conn = new QDataDB();
            conn.ConnStr = "DotNetDBType=Access;Initial Catalog=" + Path.Combine(Path.GetTempPath(), "missing.mdb") + ";";
            Assert.ThrowsAny<Exception>(() => conn.Open());
        }

        [Fact]
        public void ConnectionHandedInIsUsedAndAnUnknownTypeIsRefused()
        {
            string file = MakeDatabase();
            using (ds::System.Data.SqlClient.SqlConnection c = new ds::System.Data.SqlClient.SqlConnection("Database=" + file))
            {
                c.Open();
                IQConnection conn = new QDataDB(c);
                Assert.Equal("Bob", conn.ExecuteToOneValue("select name from student where age = 41"));
                conn.Close();
                // Closing the driver leaves the caller's connection open.
                Assert.Equal(System.Data.ConnectionState.Open, c.State);
            }
            using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
                Assert.Throws<Exception>(() => new QDataDB(c));
        }

        [Theory]
        [InlineData("DotNetDBType=Access;Initial Catalog={0};")]
        [InlineData("DotNetDBType=sql;Initial Catalog={0};")]
        [InlineData("DotNetDBType=Oracle;Data Source={0};")]
        public void DataOperateReturnsDataSetsAndValuesAndNullForNoRows(string connStr)
        {
            QDataDB conn = new QDataDB();
            conn.ConnStr = string.Format(connStr, MakeDatabase());
            conn.Open();
            IDataOperate oper = conn.Operate;
            Assert.Equal(2, oper.ExeReturnDataSet("select * from student").Tables[0].Rows.Count);
            // ExeReturnValue gives text, so 30 + 41 comes back as "71", and no row gives null.
            Assert.Equal("71", oper.ExeReturnValue("select sum(age) from student"));
            Assert.Null(oper.ExeReturnValue("select name from student where age > 99"));
        }
    }
}
