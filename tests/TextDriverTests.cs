/*
 * Tests a text-file data driver through its IQConnection and IQRecordset interfaces. Each test
 * writes delimited text into a fresh temp folder and points a connection at it with a
 * "File:...;Split:..." connection string. It then executes a query and checks the fields and
 * values the recordset exposes.
 */
using System;
using System.IO;
using IQData;
using Xunit;

namespace DriverTests
{
    public class TextDriverTests
    {
        static string WriteFile(string text)
        {
            // The Guid gives each call its own folder, so every file can be named Data.txt without
            // clashing.
            string dir = Path.Combine(Path.GetTempPath(), "QText" + Guid.NewGuid().ToString("n"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Data.txt");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void ExecuteReadsHeaderAndRowsThroughFields()
        {
            // The leading and middle blank lines are expected to be skipped, leaving the header
            // Name,Age and two records.
            string file = WriteFile("\r\nName,Age\r\n\r\nAnn,30\r\nBob,41\r\n");
            IQConnection conn = new QData.Net.Text.QData();
            conn.ConnStr = "File:" + file;
            conn.Open();
            IQRecordset rs = conn.Execute("select * from MyText");
            Assert.Equal(2, rs.Fields.Count);
            Assert.Equal("Name", rs.Fields.get_Item(0).Name);
            Assert.Equal(2, rs.RecordCount);
            // "NAME" still finds the "Name" field, so field lookup by name is expected to ignore
            // case.
            Assert.Equal("Ann", rs.Fields.get_Item("NAME").Value);
            Assert.Equal(QDataTypeEnum.QELEM_WSTRING, rs.Fields.get_Item(1).Type);
            rs.MoveNext();
            // The age comes back as the string "41", matching the QELEM_WSTRING type asserted for
            // that column.
            Assert.Equal("41", rs.get_Collect("age"));
            Assert.Equal("41", rs.get_Collect(1));
            rs.MoveNext();
            Assert.True(rs.EOF);
            // Once EOF is reached, reading a column is expected to return null rather than throw.
            Assert.Null(rs.get_Collect(0));
            conn.Close();
        }

        [Fact]
        public void ConnStrRoundTripAndSplitChoosesSeparators()
        {
            IQConnection conn = new QData.Net.Text.QData();
            conn.ConnStr = "File:a.txt;Split:\\t,|";
            // Reading ConnStr back gives a normalised form: the escaped \t is kept as text and a
            // trailing comma is added.
            Assert.Equal("File:a.txt;Split:\\t,|,", conn.ConnStr);

            string file = WriteFile("a|b,c\n1|2,3\n");
            // With only "|" as separator, the comma stays inside the field, so the header yields
            // "b,c".
            conn.ConnStr = "File:" + file + ";Split:|";
            IQRecordset rs = conn.Execute("");
            Assert.Equal("b,c", rs.Fields.get_Item(1).Name);
            Assert.Equal("2,3", rs.get_Collect("B,C"));
        }

        /// <summary>
        /// With no Split part, both "," and ";" divide columns (three names); naming one separator
        /// leaves the other inside the field.
        /// </summary>
        [Theory]
        [InlineData("", new[] { "a", "b", "c" })]
        [InlineData(";Split:,", new[] { "a", "b;c" })]
        [InlineData(";Split:;", new[] { "a,b", "c" })]
        public void ConnStrGotFromOneDriverReadsBackOnAnother(string split, string[] names)
        {
            IQConnection first = new QData.Net.Text.QData();
            first.ConnStr = "File:" + WriteFile("a,b;c\n1,2;3\n") + split;
            IQConnection conn = new QData.Net.Text.QData();
            conn.ConnStr = first.ConnStr;
            IQRecordset rs = conn.Execute("");
            Assert.Equal(names.Length, rs.Fields.Count);
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(names[i], rs.Fields.get_Item(i).Name);
        }

        [Fact]
        public void EmptyHeaderNameKeepsItsColumn()
        {
            IQConnection conn = new QData.Net.Text.QData();
            conn.ConnStr = "File:" + WriteFile("a,,b\n1,2,3\n");
            IQRecordset rs = conn.Execute("");
            // The empty header still counts as a column, so "b" maps to the third value, "3".
            Assert.Equal(3, rs.Fields.Count);
            Assert.Equal("3", rs.get_Collect("b"));
        }

        [Fact]
        public void MissingFileThrows()
        {
            IQConnection conn = new QData.Net.Text.QData();
            conn.ConnStr = "File:" + Path.Combine(Path.GetTempPath(), "no_such_file.txt") + ";Split:,";
            // ThrowsAny also passes for subclasses of IOException, such as FileNotFoundException.
            Assert.ThrowsAny<IOException>(() => conn.Execute(""));
        }
    }
}
