/*
 * Wraps a DataTable as a movable cursor for the IQRecordset interface. The constructor records
 * column names in order plus a lowercase name-to-ordinal map. The row index nCurrentLineNo is the
 * cursor: the Move methods shift it, and EOF and BOF compare it with the row count and with zero.
 * Field reads and writes resolve a name or ordinal through GetFieldIndex and act on the current
 * row of the in-memory table only. Field metadata maps .NET column types onto QDataTypeEnum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using IQData;

namespace QData.Net.Dataset
{
    /// <summary>
    /// 表的QData操作封装
    /// </summary>
    [System.Runtime.InteropServices.ProgId("QData.Net.Dataset.Table")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class QTable : IQData.IQRecordset
    {
        /// <summary>
        /// 数据源表
        /// </summary>
        private System.Data.DataTable m_datatable = null;

        /// <summary>
        /// 当前行处理
        /// </summary>
        private int nCurrentLineNo = 0;

        /// <summary>
        /// 字段名列表
        /// </summary>
        private List<string> fieldnames = new List<string>();

        /// <summary>
        /// 字段名序号表
        /// </summary>
        private Hashtable mapfields=new Hashtable();

        /// <summary>
        /// 生成表格对象
        /// </summary>
        /// <param name="t">传入的数据表格</param>
        public QTable(System.Data.DataTable t)
        {
            int nNo = 0;
            foreach (DataColumn column in t.Columns)
            {
                string sFieldName = column.ColumnName;
                fieldnames.Add(sFieldName);
                // Keys are lowercased so name lookup ignores case; if two names lower to the same
                // key, the later ordinal wins.
                mapfields[sFieldName.ToLower()] = nNo;
                ++nNo;
            }
            m_datatable = t;
            // The cursor starts on the first row; for an empty table EOF is already true.
            nCurrentLineNo = 0;
        }

        public bool EOF
        {
            get
            {
                // With 3 rows, three MoveNext calls from 0 leave the cursor at 3, so EOF becomes
                // true.
                if (nCurrentLineNo < m_datatable.Rows.Count)
                    return false;
                return true;
            }
        }

        public int RecordCount
        {
            get
            {
                return m_datatable.Rows.Count;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the cursor is off the rows or the field is
        /// unknown; a SQL NULL comes back as DBNull.
        /// </summary>
        public object get_Collect(object vIndex)
        {
            if (m_datatable == null)
                return null;
            if (nCurrentLineNo < 0)
                return null;
            if (nCurrentLineNo >= m_datatable.Rows.Count)
                return null;
            int nFieldOrd = GetFieldIndex(vIndex);

            if (nFieldOrd < 0)
                return null;
            if (nFieldOrd >= fieldnames.Count)
                return null;
            return m_datatable.Rows[nCurrentLineNo][nFieldOrd];
        }

        /// <summary>
        /// True only below zero, i.e. after MovePrevious from row 0. For an empty table BOF is
        /// false while EOF is true.
        /// </summary>
        public bool BOF
        {
            get
            {
                if (nCurrentLineNo < 0)
                    return true;
                return false;
            }
        }

        public void MoveFirst()
        {
            nCurrentLineNo = 0;
        }

        public IQData.IQFields Fields
        {
            get
            {
                if (m_datatable == null)
                    return null;
                // A new QFields wrapping this table is created on each access.
                return new QFields(this);
            }
        }

        /// <summary>
        /// Zero-based row index.
        /// </summary>
        public long AbsolutePosition
        {
            get { return nCurrentLineNo; }
        }

        /// <summary>
        /// There is no bounds check, so the cursor can move past either end; reads and writes there
        /// return or do nothing.
        /// </summary>
        public void MovePrevious()
        {
            --nCurrentLineNo;
        }

        public void set_Collect(object vIndex, object pVal)
        {
            if (m_datatable == null)
                return ;
            if (nCurrentLineNo < 0)
                return ;
            if (nCurrentLineNo >= m_datatable.Rows.Count)
                return ;
            int nFieldOrd = GetFieldIndex(vIndex);

            if (nFieldOrd < 0)
                return ;
            if (nFieldOrd >= fieldnames.Count)
                return ;
            // Changes only the in-memory row.
            m_datatable.Rows[nCurrentLineNo][nFieldOrd]=pVal;
        }

        public void MoveLast()
        {
            // For an empty table this gives -1, so BOF is true.
            nCurrentLineNo = m_datatable.Rows.Count - 1;
        }

        public void MoveNext()
        {
            ++nCurrentLineNo;
        }

        public void AddNew()
        {
        }

        public void Close()
        {
            // Afterwards get_Collect, set_Collect, Fields and Field return null or do nothing.
            m_datatable.Dispose();
            m_datatable = null;
        }

        public void Delete()
        {
            if (nCurrentLineNo < 0)
                return;
            if (nCurrentLineNo >= m_datatable.Rows.Count)
                return;
            // Later rows shift up, so the cursor then points at the next row, e.g. deleting row 1
            // of 0..2 moves the old row 2 to index 1 with no MoveNext needed.
            m_datatable.Rows.RemoveAt(nCurrentLineNo);
        }

        public void Update()
        {

        }

        public void CancelUpdate()
        {

        }

        public void CheckKeyColums()
        {

        }

        /// <summary>
        /// An int, long or short is taken directly as an ordinal, and callers do the range checks.
        /// Any other value is looked up by its lowercased text, so "NAME" finds column "name", and
        /// the string "2" looks for a column named "2", not ordinal 2. An unknown name gives -1.
        /// </summary>
        private int GetFieldIndex(object vIndex)
        {
            if (vIndex == null)
                return -1;
            if (vIndex is int)
                return (int)vIndex;
            if (vIndex is long)
                return (int)(long)vIndex;
            if (vIndex is short)
                return (int)(short)vIndex;
            object objOrd= mapfields[vIndex.ToString().ToLower()];
            if (objOrd == null)
                return -1;
            return (int)objOrd;
        }
        public string FieldName(object vIndex)
        {
            int nFieldOrd = GetFieldIndex(vIndex);

            if (nFieldOrd < 0)
                return null;
            if (nFieldOrd >= fieldnames.Count)
                return null;
            return fieldnames[nFieldOrd];
        }

        public QDataTypeEnum FieldType(object vIndex)
        {
            int nFieldOrd = GetFieldIndex(vIndex);

            if (nFieldOrd < 0)
                return QDataTypeEnum.QELEM_STRING;
            if (nFieldOrd >= fieldnames.Count)
                return QDataTypeEnum.QELEM_STRING;
            DataColumn column = m_datatable.Columns[nFieldOrd];
            // Full type name lowercased, e.g. System.Int32 becomes "system.int32".
            string typeinfo=column.DataType.ToString();
            typeinfo = typeinfo.ToLower();
            // Checked by substring of the lowered type name, so order decides: "System.Byte[]"
            // matches "array" first.
            if (typeinfo.IndexOf("array") >= 0)
                return QDataTypeEnum.QELEM_UDT;
            if (typeinfo.IndexOf("boolean") >= 0)
                return QDataTypeEnum.QELEM_BOOLEAN;
            if (typeinfo.IndexOf("byte") >= 0)
                return QDataTypeEnum.QELEM_UDT;
            // System.Char lands here, while System.Char[] was already taken by the "array" test.
            if (typeinfo.IndexOf("char") >= 0)
                return QDataTypeEnum.QELEM_WSTRING;
            if (typeinfo.IndexOf("datetime") >= 0)
                return QDataTypeEnum.QELEM_DATE;
            if (typeinfo.IndexOf("decimal") >= 0)
                return QDataTypeEnum.QELEM_DECIMAL;
            if (typeinfo.IndexOf("double") >= 0)
                return QDataTypeEnum.QELEM_DOUBLE;
            // Substring tests also catch unsigned names, e.g. "system.uint32" contains "int32" and
            // gives QELEM_INT.
            if (typeinfo.IndexOf("int32") >= 0)
                return QDataTypeEnum.QELEM_INT;
            // Int64 is reported the same as Int32.
            if (typeinfo.IndexOf("int64") >= 0)
                return QDataTypeEnum.QELEM_INT;
            if (typeinfo.IndexOf("object") >= 0)
                return QDataTypeEnum.QELEM_UDT;
            if (typeinfo.IndexOf("int16") >= 0)
                return QDataTypeEnum.QELEM_SHORT;
            if (typeinfo.IndexOf("single") >= 0)
                return QDataTypeEnum.QELEM_FLOAT;
            if (typeinfo.IndexOf("string") >= 0)
                return QDataTypeEnum.QELEM_STRING;
            // Types matching none of the tests, e.g. System.Guid or System.TimeSpan, are reported
            // as strings.
            return QDataTypeEnum.QELEM_STRING;

        }

        public int FieldLength(object vIndex)
        {
            int nFieldOrd = GetFieldIndex(vIndex);
            if (nFieldOrd < 0)
                return 0;
            if (nFieldOrd >= fieldnames.Count)
                return 0;
            DataColumn column = m_datatable.Columns[nFieldOrd];
            // A column with no set limit reports MaxLength -1.
            return column.MaxLength;
        }

        public int FieldCount()
        {
            return fieldnames.Count;
        }

        public IQData.IQField Field(object vIndex)
        {
            if (m_datatable == null)
                return null;
            int nFieldOrd = GetFieldIndex(vIndex);
            if (nFieldOrd < 0)
                return null;
            // The original vIndex is passed on, not the resolved ordinal, and only a negative
            // result is rejected, so an ordinal past the last column still yields a QField.
            return new QField(this, vIndex);
        }
    }
}
