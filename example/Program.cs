/*
 * Runs one IQData driver from the command line the way a report engine would. The first argument
 * picks the driver: the list driver gets a ListView built from the second argument, and any other
 * value is matched against the ProgId attributes of driver types. The second argument becomes
 * ConnStr, or with --dialog the driver's own dialog sets it, and either must come before Open.
 * After Open the driver name, connection string, Oracle flag and table names are printed, then
 * each later argument runs as a statement, a scalar query or a recordset query, and Close ends the
 * run.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IQData;

namespace Example
{
    /// <summary>
    /// Plays the report engine's part for one driver:
    /// Example PROGID (CONNSTR | --dialog) [--exec SQL | --value SQL | SQL]...
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            bool dialog = args[1] == "--dialog";
            IQConnection conn;
            // With --dialog the list driver gets FillList(""), which splits into one empty header
            // and no rows, so the list has one unnamed column and no items.
            if (args[0] == "QData.Net.List.Data")
                conn = new QData.Net.List.QData(FillList(dialog ? "" : args[1]));
            else
                conn = (IQConnection)Activator.CreateInstance(FindProgId(args[0]));
            if (dialog)
                Console.WriteLine("PopupDlg: " + conn.PopupDlg(0));
            else
                conn.ConnStr = args[1];
            conn.Open();
            Console.WriteLine("DRIVER: " + conn.DRIVER);
            Console.WriteLine("ConnStr: " + conn.ConnStr);
            Console.WriteLine("IsOracle: " + conn.IsOracle);
            for (int i = 0; i < conn.TableCount; i++)
                Console.WriteLine("Table: " + conn.get_TableName(i));
            // Arguments from index 2 on are read in order; --exec and --value consume the next one
            // through ++i, so "--value 'select count(*) from t' 'select * from t'" prints one
            // scalar and then one table, and a flag given last makes args[++i] run past the end
            // and throw.
            for (int i = 2; i < args.Length; i++)
            {
                if (args[i] == "--exec")
                    conn.ExecuteNonQuery(args[++i]);
                else if (args[i] == "--value")
                    Console.WriteLine(conn.ExecuteToOneValue(args[++i]));
                else
                    Print(conn.Execute(args[i]));
            }
            conn.Close();
        }

        static Type FindProgId(string progId)
        {
            // Only the assemblies holding Dataset.QData and Text.QData are searched, in that
            // order; the first type whose ProgId equals progId exactly, case included, wins.
            foreach (Assembly a in new Assembly[] { typeof(QData.Net.Dataset.QData).Assembly, typeof(QData.Net.Text.QData).Assembly })
                foreach (Type t in a.GetTypes())
                {
                    ProgIdAttribute p = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
                    if (p != null && p.Value == progId)
                        return t;
                }
            throw new ArgumentException("No driver has the ProgId " + progId);
        }

        /// <summary>
        /// Rows are split on ';' and cells on ','; the first row holds the column headers.
        /// </summary>
        static ListView FillList(string text)
        {
            // Worked example: "Name,Age;Ann,30;Bob" gives columns Name and Age and two items,
            // {Ann, 30} and {Bob}.
            ListView list = new ListView();
            string[] rows = text.Split(';');
            foreach (string header in rows[0].Split(','))
                list.Columns.Add(header);
            for (int i = 1; i < rows.Length; i++)
                list.Items.Add(new ListViewItem(rows[i].Split(',')));
            return list;
        }

        static void Print(IQRecordset rs)
        {
            if (rs == null)
            {
                Console.WriteLine("no recordset");
                return;
            }
            string[] cells = new string[rs.Fields.Count];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = rs.Fields.get_Item(i).Name;
            Console.WriteLine(string.Join("\t", cells));
            while (!rs.EOF)
            {
                for (int i = 0; i < cells.Length; i++)
                    cells[i] = Convert.ToString(rs.get_Collect(i));
                Console.WriteLine(string.Join("\t", cells));
                rs.MoveNext();
            }
        }
    }
}
