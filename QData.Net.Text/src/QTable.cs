/*
 * Loads a delimited text file into memory and serves it as a recordset. The constructor takes the
 * first non-empty line as column names and keeps each later non-empty line as raw text, which is
 * split only when get_Collect reads it. The move methods, EOF, BOF and get_Collect all share one
 * cursor, and QField and QFields reach back here for names and values. Editing methods do nothing
 * or throw.
 */
using System;
using System.Runtime.InteropServices;
using IQData;
using System.Collections;
using System.Collections.Generic;

namespace QData.Net.Text
{
	[ProgId("QData.Net.Text.Table")]
	[ComVisible(false)]
	public class QTable : IQRecordset
	{
		#region Fields
		/// <summary>
		/// Row index of the current record. Below 0 counts as BOF, and rows.Count or above counts
		/// as EOF.
		/// </summary>
		private int nCurrentLineNo;
		private List<string> fieldnames = new List<string>();
		private char[] m_split = new char[] { ',', ';', '\t' };
		/// <summary>
		/// Maps each lower-cased column name to its position, so name lookups ignore case. With
		/// duplicate names, the later position wins.
		/// </summary>
		private Hashtable mapfields = new Hashtable();
		private List<string> rows = new List<string>();
		#endregion
		#region Constructors
		public QTable(string file, char[] split)
		{
			m_split = split;
			// FileMode.Open throws if the file does not exist. Text is decoded with the system
			// default code page.
			System.IO.FileStream fs = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			System.IO.StreamReader sr = new System.IO.StreamReader(fs, System.Text.Encoding.Default);
			string line = sr.ReadLine();
			while (line != null)
			{
				if (!string.IsNullOrEmpty(line))
				{
					if (fieldnames.Count == 0)
					{
						// The first non-empty line is the header; empty names are kept, so
						// "a,,b" yields three columns and each name keeps its position in the rows.
						string[] ss = line.Split(m_split);
						foreach (string s in ss)
						{
							fieldnames.Add(s);
						}
						for (int k = 0; k < fieldnames.Count; k++)
						{
							mapfields[fieldnames[k].ToLower()] = k;
						}
					}
					else
					{
						rows.Add(line);
					}
				}
				line = sr.ReadLine();
			}
			sr.Close();
			// Starts on the first data row, so a file with no data rows is at EOF at once.
			nCurrentLineNo = 0;
		}
		#endregion
		#region Data Collect
		#region Props
		public bool EOF
		{
			get { if (nCurrentLineNo >= rows.Count) return true; else return false; }
		}
		public int RecordCount
		{
			get { return rows.Count; }
		}
		#endregion
		#region Methods
		public object get_Collect(object vIndex)
		{
			if (rows == null) return null;
			if (nCurrentLineNo < 0) return null;
			if (nCurrentLineNo >= rows.Count) return null;
			int fi = GetFieldIndex(vIndex);
			if (fi < 0) return null;
			if (fi >= fieldnames.Count) return null;
			string rowText = rows[nCurrentLineNo];
			// No quoting is handled, so a value that holds a separator moves the later values one
			// column to the right.
			string[] ss = rowText.Split(m_split);
			// A row with fewer parts than the requested column gives null.
			if (fi >= ss.Length) return null; else return ss[fi];
		}
		private int GetFieldIndex(object vIndex)
		{
			if (vIndex == null) return -1;
			// Integer types are taken as positions. Any other value, even the string 0, is looked
			// up as a name, so Name and NAME both find column name.
			if (vIndex is int) return (int)vIndex;
			if (vIndex is long) return (int)(long)vIndex;
			if (vIndex is short) return (int)(short)vIndex;
			object o = mapfields[vIndex.ToString().ToLower()];
			if (o == null) return -1;
			else return (int)o;
		}
		#endregion
		#endregion
		#region Move Method
		#region Props
		public bool BOF
		{
			get { if (nCurrentLineNo < 0) return true; else return false; }
		}
		public void MoveFirst()
		{
			nCurrentLineNo = 0;
		}
		#endregion
		#endregion
		#region Fields
		public IQFields Fields
		{
			get
			{
				return new QFields(this);
			}
		}
		#region Props
		public long AbsolutePosition
		{
			get { return nCurrentLineNo; }
		}
		#endregion
		#region Methods
		public void MovePrevious()
		{
			nCurrentLineNo--;
		}
		#endregion
		#endregion
		#region Data Update
		#region Methods
		public void set_Collect(object vIndex, object pVal)
		{
		}
		public void MoveLast()
		{
			// On a file with no rows this gives -1, so BOF becomes true.
			nCurrentLineNo = rows.Count - 1;
		}
		public void MoveNext()
		{
			// No bound is checked. Past the end, EOF turns true and get_Collect returns null.
			nCurrentLineNo++;
		}
		public void AddNew()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		public void Close()
		{
		}
		public void Delete()
		{
		}
		public void Update()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		public void CancelUpdate()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		public void CheckKeyColums()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
		#endregion

		internal string FieldName(object vIndex)
		{
			int fi = GetFieldIndex(vIndex);
			if (fi < 0) return null;
			if (fi >= fieldnames.Count) return null;
			return this.fieldnames[fi];
		}
		internal QDataTypeEnum FieldType(object vIndex)
		{
			return QDataTypeEnum.QELEM_WSTRING;
		}
		internal int FieldLength(object vIndex)
		{
			return 256;
		}

		internal int FieldCount()
		{
			return fieldnames.Count;
		}
		/// <summary>
		/// Only a negative or unknown index gives null. A position past the last column still
		/// yields a QField whose Name and Value are null.
		/// </summary>
		internal IQField Field(object vIndex)
		{
			int fi = GetFieldIndex(vIndex);
			if (fi < 0) return null;
			return new QField(this, vIndex);
		}
	}
}
