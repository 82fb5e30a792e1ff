/*
 * Tests the DataSet driver: QData reads the XML file named by ConnStr, or uses a DataSet handed to
 * its constructor, and answers simple selects through QTable recordsets. Other tests drive QTable
 * directly over a DataTable for movement, writes, deletes and field types, and check that IConnStr
 * splits a connection string into fields and rebuilds it unchanged.
 */
using System;
using System.Data;
using System.IO;
using IQData;
using QData.Net.Dataset;
using Xunit;

namespace DriverTests
{
    public class DatasetDriverTests
    {
        /// <summary>
        /// The schema is written so age stays an int when read back; student holds Ann 30 and Bob
        /// 41, teacher has a column but no rows.
        /// </summary>
        static string WriteDataSet()
        {
            DataSet ds = new DataSet("school");
            DataTable t = ds.Tables.Add("student");
            t.Columns.Add("name", typeof(string));
            t.Columns.Add("age", typeof(int));
            t.Rows.Add("Ann", 30);
            t.Rows.Add("Bob", 41);
            ds.Tables.Add("teacher").Columns.Add("title", typeof(string));
            string file = Path.Combine(Path.GetTempPath(), "qds" + Guid.NewGuid().ToString("n") + ".xml");
            ds.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }

        [Fact]
        public void OpenReadsTheXmlAndExecuteFindsTablesAndColumns()
        {
            IQConnection conn = new QData.Net.Dataset.QData();
            conn.ConnStr = WriteDataSet();
            conn.Open();
            Assert.Equal(2, conn.TableCount);
            Assert.Equal("student", conn.get_TableName(0));
            // Index 2 is past the two tables and gives an empty string rather than throwing.
            Assert.Equal(string.Empty, conn.get_TableName(2));

            IQRecordset rs = conn.Execute("select * from student");
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal(2, rs.Fields.Count);
            rs.MoveNext();
            // The column is "name" but "NAME" finds it, so field lookup ignores case.
            Assert.Equal("Bob", rs.Fields.get_Item("NAME").Value);

            rs = conn.Execute("select age from student");
            // Naming a column narrows Fields to that column; the test expects one row whose age is
            // the int 30, typed QELEM_INT.
            Assert.Equal(1, rs.RecordCount);
            Assert.Equal(1, rs.Fields.Count);
            Assert.Equal(30, rs.get_Collect("age"));
            Assert.Equal(QDataTypeEnum.QELEM_INT, rs.Fields.get_Item(0).Type);

            Assert.Equal("Ann", conn.ExecuteToOneValue("select name from student"));
            // A query over a table with no rows gives null rather than an empty recordset.
            Assert.Null(conn.Execute("select title from teacher"));
            conn.Close();
            Assert.Equal(0, conn.TableCount);
        }

        [Fact]
        public void OpenKeepsADataSetHandedIn()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(WriteDataSet());
            // ConnStr is never set, so Open must keep the handed-in DataSet instead of reading a
            // file.
            IQConnection conn = new QData.Net.Dataset.QData(ds);
            conn.Open();
            Assert.Equal(2, conn.Execute("select * from student").RecordCount);
        }

        [Fact]
        public void EmptyTableIsEofAndMoveLastMakesItBof()
        {
            // On an empty table EOF holds from the start, while BOF stays false until MoveLast.
            IQRecordset rs = new QTable(new DataTable());
            Assert.True(rs.EOF);
            Assert.False(rs.BOF);
            rs.MoveLast();
            Assert.True(rs.BOF);
        }

        [Fact]
        public void SetCollectWritesAndDeleteMovesOntoTheNextRow()
        {
            DataTable t = new DataTable();
            t.Columns.Add("n", typeof(string));
            t.Rows.Add("a");
            t.Rows.Add("b");
            t.Rows.Add("c");
            IQRecordset rs = new QTable(t);
            rs.MoveNext();
            // set_Collect writes through to the DataTable passed in, row 1 after one MoveNext;
            // deleting that row leaves a and c, and the position then shows c.
            rs.set_Collect("n", "B");
            Assert.Equal("B", t.Rows[1][0]);
            rs.Delete();
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("c", rs.get_Collect(0));
        }

        [Fact]
        public void FieldTypeFollowsTheColumnType()
        {
            DataTable t = new DataTable();
            t.Columns.Add("s", typeof(string));
            t.Columns.Add("i", typeof(int));
            t.Columns.Add("l", typeof(long));
            t.Columns.Add("h", typeof(short));
            t.Columns.Add("d", typeof(double));
            t.Columns.Add("t", typeof(DateTime));
            t.Columns.Add("b", typeof(byte[]));
            QTable rs = new QTable(t);
            Assert.Equal(QDataTypeEnum.QELEM_STRING, rs.FieldType("s"));
            Assert.Equal(QDataTypeEnum.QELEM_INT, rs.FieldType("i"));
            // long maps to QELEM_INT like int, and byte[] falls through to QELEM_UDT.
            Assert.Equal(QDataTypeEnum.QELEM_INT, rs.FieldType("l"));
            Assert.Equal(QDataTypeEnum.QELEM_SHORT, rs.FieldType("h"));
            Assert.Equal(QDataTypeEnum.QELEM_DOUBLE, rs.FieldType("d"));
            Assert.Equal(QDataTypeEnum.QELEM_DATE, rs.FieldType("t"));
            Assert.Equal(QDataTypeEnum.QELEM_UDT, rs.FieldType("b"));
        }

        [Fact]
        public void ConnStringIsReadBackFieldForField()
        {
            IConnStr c = new IConnStr();
            string s = "DotNetDBType=sql;Data Source=srv;Initial Catalog=db;User ID=sa;Password=x;";
            c.ConnString = s;
            Assert.Equal("sql", c.__type);
            Assert.Equal("srv", c.__host);
            Assert.Equal("db", c.__db);
            Assert.Equal("sa", c.__user);
            Assert.Equal("x", c.__pass);
            // Reading ConnString back gives the same fields in the same order, trailing semicolon
            // included.
            Assert.Equal(s, c.ConnString);
        }
    }
}
