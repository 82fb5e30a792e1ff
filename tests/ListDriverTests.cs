/*
 * Tests the list driver, which serves a ListView as one table named MyList: column headers become
 * fields and items become rows, with no SQL text needed. Without a ListView, Execute gives null.
 */
using System.Windows.Forms;
using IQData;
using Xunit;

namespace DriverTests
{
    [Collection("WinForms")]
    public class ListDriverTests
    {
        [Fact]
        public void ExecuteGivesTheListViewRowsAndCloseEmptiesThem()
        {
            ListView lv = new ListView();
            lv.Columns.Add("Name");
            lv.Columns.Add("Age");
            lv.Items.Add(new ListViewItem(new string[] { "Ann", "30" }));
            lv.Items.Add(new ListViewItem("Bob"));
            IQConnection conn = new QData.Net.List.QData(lv);
            conn.Open();
            Assert.Equal("MyList", conn.get_TableName(0));
            IQRecordset rs = conn.Execute("");
            Assert.Equal(2, rs.RecordCount);
            Assert.Equal("Age", rs.Fields.get_Item(1).Name);
            Assert.Equal("30", rs.Fields.get_Item("age").Value);
            rs.MoveNext();
            Assert.Equal("Bob", rs.get_Collect(0));
            // Bob's item has no second cell, so Age reads as null; the "age" lookup above shows
            // that field names ignore case.
            Assert.Null(rs.get_Collect("Age"));
            rs.Close();
            Assert.Equal(0, rs.RecordCount);
            Assert.True(rs.EOF);
        }

        [Fact]
        public void WithNoListViewExecuteGivesNoRecordset()
        {
            IQConnection conn = new QData.Net.List.QData();
            conn.Open();
            Assert.Null(conn.Execute(""));
        }
    }
}
