/*
 * Presents a WinForms ListView as a read-only recordset behind the IQ data interfaces.
 * QData.Execute ignores its SQL and snapshots the bound ListView into a QTable, which copies each
 * column header into a name list and a lowercase name-to-position map, and each row's subitem
 * texts into a string array. A single cursor drives EOF, BOF, AbsolutePosition and get_Collect.
 * QFields and QField keep only the table and a field key, and resolve names and values through the
 * table on every access, so a QField reads whichever row is current at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data;
using IQData;

namespace QData.Net.List
{
    [ComVisible(false)]
    [ProgId("QData.Net.List.Table")]
    public class QTable : IQRecordset
    {
        /// <summary>
        /// Each entry holds one row's subitem texts in order; index 0 is the item's own text.
        /// </summary>
        List<string[]> Items = new List<string[]>();
        /// <summary>
        /// Row cursor: 0 is the first row, Items.Count means EOF and any negative value means BOF.
        /// The move methods do not clamp it, so it can run past either end, and get_Collect then
        /// returns null.
        /// </summary>
        int nCurrentLineNo = 0;
        List<string> fieldnames = new List<string>();
        /// <summary>
        /// Maps lowercased header text to column position. With duplicate headers the later column
        /// overwrites the earlier one here, while fieldnames keeps both.
        /// </summary>
        System.Collections.Hashtable mapfields = new System.Collections.Hashtable();
        
        public QTable(ListView list)
        {
            ReadFromList(list);
        }

        public void ReadFromList(ListView list)
        {
            // Clearing first lets ReadFromList be called again to re-snapshot the list without
            // mixing in old columns or rows.
            fieldnames.Clear();
            mapfields.Clear();

            Items.Clear();
            int  i = 0;
            foreach(ColumnHeader ch in list.Columns)
            {
                string name = ch.Text;
                fieldnames.Add(name);
                // For example, headers "Name" and "Age" give "name" -> 0 and "age" -> 1, so a
                // lookup by "AGE" finds 1.
                mapfields[name.ToLower()] = i;
                i++;
            }
            // 读取到列表
            int  iItems = list.Items.Count;
            for (i = 0; i < iItems; i++)
            {
                // A row's length is its subitem count, which can differ from the number of
                // columns; get_Collect guards against the shorter case.
                string[] s = CopyListViewItemToList(list.Items[i]);
                if(s!=null)
                    Items.Add( s );

            }
            // Every fresh snapshot starts on the first row, so an empty list is EOF at once.
            nCurrentLineNo = 0;
            
        }

        string[] CopyListViewItemToList(ListViewItem item)
        {
            if (item == null)
                return null;
            int subitems = item.SubItems.Count;
            string[] values = new string[subitems];
            for (int i = 0; i < subitems; i++)
            {
                ListViewItem.ListViewSubItem subitem = item.SubItems[i];
                values[i] = subitem.Text;
            }
            return values;
        }
        #region IQRecordset 成员

        public bool EOF
        {
            get {
                if (nCurrentLineNo < Items.Count)
                    return false;
                else
                    return true;
            }
        }

        public int RecordCount
        {
            get {
                return Items.Count;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the cursor is off the rows, the key is unknown, or
        /// the row lacks that column. For example, with 3 columns and a row of 2 subitems, index 2
        /// gives null.
        /// </summary>
        public object get_Collect(object vIndex)
        {
            if (Items == null)
                return null;
            if(nCurrentLineNo < 0)
                return null;
            if(nCurrentLineNo >= Items.Count)
                return null;
            int n = GetFieldIndex(vIndex);
            if(n < 0)
                return null;
            // Positions past the header count are rejected even when a row carries more subitems
            // than there are columns.
            if(n >= fieldnames.Count)
                return null;
            string[] curItem = Items[nCurrentLineNo];
            if(curItem == null)
                return null;
            if (n >= curItem.Length)
                return null;

            return curItem[n];
        }

        public bool BOF
        {
            get
            {
                // Only a negative cursor counts as BOF, so on row 0 both BOF and EOF are false.
                if (nCurrentLineNo < 0)
                    return true;
                else
                    return false;
            }
        }

        public void MoveFirst()
        {
            nCurrentLineNo = 0;
        }

        public IQFields Fields
        {
            get
            {
                if (Items == null)
                    return null;
                // Each call builds a new QFields; it holds no copy and reads counts from this
                // table live.
                return new QFields(this);
            }
        }

        public long AbsolutePosition
        {
            get {
                return nCurrentLineNo;

            }
        }

        public void MovePrevious()
        {
            nCurrentLineNo--;
        }

        public void set_Collect(object vIndex, object pVal)
        {
        }

        public void MoveLast()
        {
            // On an empty list this sets -1, which makes BOF true and EOF false.
            nCurrentLineNo = Items.Count-1;
        }

        public void MoveNext()
        {
            nCurrentLineNo++;
        }

        public void AddNew()
        {
            throw new Exception ("The method or operation is not implemented.");
        }

        public void Close()
        {
            // The cursor is left unchanged; with no rows left, EOF turns true unless the cursor is
            // negative.
            fieldnames.Clear();
            mapfields.Clear();

            Items.Clear();
        }

        public void Delete()
        {
            throw new Exception("The method or operation is not implemented.");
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
            throw new Exception ("The method or operation is not implemented.");
        }

        #endregion
        /// <summary>
        /// Integer keys are taken directly as positions with no bounds check, so callers do that.
        /// Any other key, including a numeric string such as "1", is looked up by its lowercased
        /// text as a column name.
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
            object oItem =  mapfields[vIndex.ToString().ToLower()];
            if (oItem == null)
                return -1;
            return (int)oItem;
        }
        internal string FieldName(object vIndex)
        {
            int n = GetFieldIndex(vIndex);
            if (n < 0)
                return null;
            if (n >= fieldnames.Count)
                return null;
            return fieldnames[n];
        }
        internal QDataTypeEnum FieldType(object vIndex)
        {
            // Every column is reported as a string, whatever its text holds.
            return QDataTypeEnum.QELEM_STRING ;
        }
        internal int FieldLength(object vIndex)
        {
            // Every column reports a fixed maximum length of 256, not the length of its text.
            return 256;
        }

        internal int FieldCount()
        {
            return fieldnames.Count;
        }

        internal IQField Field(object vIndex)
        {
            if (Items == null)
                return null;
            // Only negative or unknown keys are refused here. A position past the last column
            // still yields a QField, whose Name and Value then come back null.
            int n = GetFieldIndex(vIndex);
            if (n < 0)
                return null;
            return new QField(this, vIndex);
        }

    }
    [ComVisible(false)]
    [ProgId("QData.Net.List.Field")]
    public partial class QField : IQField
    {
        QTable m_rs;
        /// <summary>
        /// The key is stored as given and resolved again on each access.
        /// </summary>
        object vIndex;
        internal QField(QTable rs, object index)
        {
            m_rs = rs;
            vIndex = index;
        }

        #region IQField 成员
        /// <summary>
        /// 读取字段中的值，写入的值被忽略。
        /// </summary>
        public object Value
        {
            get
            {
                // Reads the row the table's cursor points to at the moment of access, not when
                // this QField was created.
                return this.m_rs.get_Collect(vIndex);
            }
            set
            {
                this.m_rs.set_Collect(vIndex, value);
            }
        }
        /// <summary>
        /// 返回 Itemn/Field 对象的名称。
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_rs.FieldName(vIndex);
            }
        }
        /// <summary>
        /// 返回 Item/Field 对象的数据类型。
        /// </summary>
        public QDataTypeEnum Type
        {
            get
            {
                return this.m_rs.FieldType(vIndex);
            }
        }
        /// <summary>
        /// 标识当一列为主键时返回的值。
        /// 只读。
        /// </summary>
        public bool IsKeyColum
        {
            get { return false; }
        }
        /// <summary>
        /// 表示字段数据类型允许的最大大小，
        /// 并不一定是数据的实际长度。
        /// 只读。
        /// </summary>
        public int Length
        {
            get
            {
                return this.m_rs.FieldLength(vIndex);
            }
        }
        /// <summary>
        /// 返回列名。
        /// 此名称可能与 Name 属性不同，Name 属性可能已以某种方式修改。
        /// 只读。
        /// </summary>
        public string BaseColumnName
        {
            get
            {
                return this.m_rs.FieldName(vIndex);
            }
        }

        #endregion
    }
    [ComVisible(false)]
    [ProgId("QData.Net.List.Fields")]
    public class QFields : IQFields
    {

        QTable m_rs;
        internal QFields(QTable rs)
        {
            m_rs = rs;
        }

        #region IQFields 成员

        public int Count
        {
            get
            {
                return this.m_rs.FieldCount();
            }
        }

        public IQField get_Item(object vIndex)
        {
             return this.m_rs.Field(vIndex);
        }

        #endregion
    }
    [ComVisible(true)]
    [ProgId("QData.Net.List.Data")]
    public class QData : IQConnection
    {
        /// <summary>
        /// Stays null with the parameterless constructor. Its rows are read only when Execute runs.
        /// </summary>
        ListView listview = null;
        public QData()
        {
        }

        /// <summary>
        /// With the parameterless constructor listview stays null, and Execute then gives no
        /// recordset.
        /// </summary>
        public QData(ListView lst)
        {
            listview = lst;
        }
        #region IQConnection 成员

        public void Close()
        {
        }

        public string ConnStr
        {
            get {
                return string.Empty;
            }
            set
            {
            }
        }

        public string DRIVER
        {
            get { return "QData.Net.List.Data"; }
        }

        /// <summary>
        /// The SQL text is not read. Each call takes a new snapshot of the current ListView
        /// contents, so later changes to the list show up only in recordsets built afterwards.
        /// </summary>
        public IQRecordset Execute(string sSQL)
        {
            if (listview == null)
                return null;
            return new QTable(listview);
        }

        public void ExecuteNonQuery(string sSQL)
        {
        }

        public object ExecuteToOneValue(string sSQL)
        {
            return null;
        }

        public bool IsOracle
        {
            get { return false; }
        }

        public void Open()
        {
        }

        public bool PopupDlg(int hWnd)
        {
            return true;
        }

        public int TableCount
        {
            get { return 1; }
        }

        public string get_TableName(int nItemNo)
        {
            return "MyList";
        }

        #endregion
    }
}
