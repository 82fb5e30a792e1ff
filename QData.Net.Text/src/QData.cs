/*
 * Treats one delimited text file as a connection made of a file path and a set of separator
 * characters. These are set from a connection string through ConnStr or by the user through
 * PopupDlg. Execute then passes both to a new QTable, which reads the whole file, so the path must
 * be set first. The SQL given to the query methods is not used, and the connection reports a
 * single table.
 */
using System;
using IQData;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QData.Net.Text
{
	[ProgId("QData.Net.Text.Data")]
	[ComVisible(true)]
	public class QData : IQConnection
	{
		#region Fields
		private string m_file = string.Empty;
		/// <summary>
		/// By default a comma, semicolon or tab ends a column.
		/// </summary>
		private char[] m_split = new char[] { ',', ';', '\t' };
		#endregion
		#region Constructors
		public QData()
		{
		}
		public QData(string file)
		{
			m_file = file;
		}
		#endregion
		#region Properties
		public void Close()
		{
		}
		public string ConnStr
		{
			get
			{
				// Builds text that the setter reads back. For example, file a.txt with the default
				// separators gives File:a.txt;Split:,,;,\t, where the tab is written as backslash
				// t and each separator is followed by a comma.
				string result = "File:" + m_file + ";Split:";
				foreach(char c in m_split)
				{
					if (c == '\t')
					{
						result += "\\t";
					}
					else
					{
						result += c;
					}
					result += ",";
				}
				return result;
			}
			set
			{
				// Both fields are reset first, so a null or empty value leaves an empty path and
				// the three default separators.
				m_file = string.Empty;
				m_split = new char[] { ',', ';', '\t' };
				if (value == null) return;
				string connstr = value;
				if (string.IsNullOrEmpty(connstr)) return;
				// The string is split on its first ';' only, so a ';' separator stays in the Split part
				// and the file part cannot contain ';'.
				string[] ss = connstr.Split(new char[] { ';' }, 2);
				if (ss.Length >= 1 && !string.IsNullOrEmpty(ss[0]))
				{
					// Takes the prefix off in any case and keeps the path as given.
					m_file = ss[0];
					if (m_file.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) m_file = m_file.Substring(5);
				}
				if (ss.Length >= 2 && !string.IsNullOrEmpty(ss[1]))
				{
					connstr = ss[1];
					if (connstr.StartsWith("split:", StringComparison.OrdinalIgnoreCase)) connstr = connstr.Substring(6);
					// "\t" is written escaped; each separator is one character followed by ',', so
					// every other character is a separator.
					connstr = connstr.Replace("\\t", "\t");
					System.Collections.Generic.List<char> splitchars = new System.Collections.Generic.List<char>();
					// For example, Split:,,;,\t, becomes comma, comma, semicolon, comma, tab,
					// comma once the prefix and escape are removed. Positions 0, 2 and 4 then give
					// comma, semicolon and tab.
					for (int i = 0; i < connstr.Length; i += 2)
					{
						splitchars.Add(connstr[i]);
					}
					m_split = splitchars.ToArray();
				}
			}
		}
		public string DRIVER
		{
			get { return "QData.Net.Text.Data"; }
		}
		#endregion
		#region Methods
		public IQRecordset Execute(string sSQL)
		{
			// Reads the file anew on each call.
			return new QTable(m_file, m_split);
		}
		public void ExecuteNonQuery(string sSQL)
		{
		}
		public object ExecuteToOneValue(string sSQL)
		{
			return null;
		}
		#endregion
		#region Properties
		public bool IsOracle
		{
			get { return false; }
		}
		#endregion
		#region Methods
		public void Open()
		{
		}
		public bool PopupDlg(int hWnd)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "逗号分割的文本文件(*.txt)|*.txt" +
						"|分号分割的文本文件(*.txt)|*.txt" +
						"|跳格分割的文本文件(*.txt)|*.txt" +
						"|所有文件(*.*)|*.*";

			Control ctrl = null;
			// A zero handle shows the dialog with no owner window.
			if (hWnd != 0)
			{
				ctrl = Control.FromHandle((IntPtr)hWnd);
			}
			DialogResult r = dlg.ShowDialog(ctrl);
			dlg.Dispose();
			if (r != DialogResult.OK) return false;
			// The filter entries follow the separator order, so the chosen entry picks comma,
			// semicolon or tab, and the last entry keeps all three.
			if (dlg.FilterIndex == 1)
			{
				m_split = new char[] { ',' };
			}
			else if (dlg.FilterIndex == 2)
			{
				m_split = new char[] { ';' };
			}
			else if (dlg.FilterIndex == 3)
			{
				m_split = new char[] { '\t' };
			}
			else
			{
				m_split = new char[] { ',', ';', '\t' };
			}
			m_file = dlg.FileName;
			return true;
		}
		public int TableCount
		{
			get { return 1; }
		}
		/// <summary>
		/// Returns the same name for any index.
		/// </summary>
		public string get_TableName(int nItemNo)
		{
			return "MyText";
		}
		#endregion
	}
}
