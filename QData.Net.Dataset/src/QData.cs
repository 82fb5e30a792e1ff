/*
 * Serves an in-memory DataSet, given directly or read from an XML file, through the IQConnection
 * interface, so callers can pass SQL-like text to it. The text is never parsed. Execute and
 * ExecuteToOneValue take the first table whose lowercased name occurs anywhere in the lowercased
 * text. For a single value they also take the first column whose name occurs there, reading row 0
 * only. ConnStr holds the file path; PopupDlg fills it and Open loads it, so the path must be set
 * before Open.
 */
using System;
using System.Xml;
using IQData;
using System.Runtime.InteropServices;

namespace QData.Net.Dataset
{
    /// <summary>
    /// 用户可以手动指定访问数据库
    /// </summary>
    [ComVisible(true)]
    [ProgId("QData.Net.Dataset.Data")]
    public class QData : IQData.IQConnection
    {
        /// <summary>
        /// Path of the XML file. It is left empty by SetDataSet, and Open reads that as the sign to
        /// keep the given dataset.
        /// </summary>
        private string m_xml;
        private System.Data.DataSet m_dts = null;

        public QData(System.Data.DataSet dts)
        {
            SetDataSet(dts);
        }

        public QData()
        { }
        /// <summary>
        /// 设置指定的数据集
        /// </summary>
        /// <param name="dts"></param>
        public void SetDataSet(System.Data.DataSet dts)
        {
            m_dts = dts;
            m_xml = string.Empty;
        }

        public void ReadFromXML(string xml)
        {
            m_dts = new System.Data.DataSet();
            XmlReaderSettings settings = new XmlReaderSettings();
            // Reads without DTD processing or resolving outside resources. XmlReader.Create takes
            // the argument as a file path or URI, not as XML text.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(xml, settings))
            {
                m_dts.ReadXml(reader);
            }
            // The path is stored only after the read succeeds, because a throwing ReadXml skips
            // this line.
            this.m_xml = xml;
        }

        public void Close()
        {
            // Only the dataset reference is dropped; ConnStr keeps the path, so a later Open reads
            // the file again.
            m_dts = null;
        }

        #region IQConnection 成员

        public string ConnStr
        {
            get
            {
                return this.m_xml;
            }
            set
            {
                this.m_xml = value;
            }
        }

        public string DRIVER
        {
            get
            {
                return "QData.Net.Dataset.Data";
            }
        }

        private System.Data.DataTable GetTable(string sSQL)
        {
            if (m_dts == null)
                return null;
            if (string.IsNullOrEmpty(sSQL))
                return null;
            sSQL = sSQL.ToLower();
            foreach (System.Data.DataTable dt in m_dts.Tables)
            {
                string name = dt.TableName;
                if (string.IsNullOrEmpty(name)) continue;
                name = name.ToLower();
                // Plain substring matching makes table order matter. With tables "order" and then
                // "orderitem", text naming "orderitem" matches "order" first.
                if (sSQL.IndexOf(name) >= 0)
                    return dt;
            }
            return null;
        }

        public IQData.IQRecordset Execute(string sSQL)
        {
            System.Data.DataTable tbl = null;
            // Any '*', as in "select * from t", returns the whole matched table. Other text gets a
            // one-cell table from the first matching column.
            if (sSQL.IndexOf("*") >= 0)
                tbl = this.GetTable(sSQL);
            else
                tbl = GetOneValueTable(sSQL);
            if (tbl == null)
                return null;
            return new QTable(tbl);
        }

        public void ExecuteNonQuery(string sSQL)
        {
        }

        /// <summary>
        /// 创建一个临时表
        /// 返回性命中指定的字段
        /// </summary>
        /// <param name="sSQL"></param>
        /// <returns></returns>
        private System.Data.DataTable GetOneValueTable(string sSQL)
        {
            if (string.IsNullOrEmpty(sSQL))
                return null;

            sSQL = sSQL.ToLower();

            System.Data.DataTable tbl = this.GetTable(sSQL);
            if (tbl == null)
                return null;
            if (tbl.Rows.Count == 0)
                return null;
            if (tbl.Columns.Count == 0)
                return null;
            foreach (System.Data.DataColumn col in tbl.Columns)
            {
                string name = col.ColumnName;
                if (string.IsNullOrEmpty(name)) continue;
                name = name.ToLower();
                // Column names are matched anywhere in the text, table name included, so a column
                // "id" matches "select name from grid".
                if (sSQL.IndexOf(name) >= 0)
                {
                    System.Data.DataTable dtDest = new System.Data.DataTable();
                    // The new column takes the lowercased name and holds only the value from the
                    // first row.
                    dtDest.Columns.Add(name, col.DataType);
                    dtDest.Rows.Add(tbl.Rows[0][name]);
                    return dtDest;
                }
            }
            return null;
        }

        public object ExecuteToOneValue(string sSQL)
        {
            if (string.IsNullOrEmpty(sSQL))
                return null;

            sSQL = sSQL.ToLower();

            System.Data.DataTable tbl = this.GetTable(sSQL);
            if (tbl == null)
                return null;
            if (tbl.Rows.Count == 0)
                return null;
            if (tbl.Columns.Count == 0)
                return null;
            foreach (System.Data.DataColumn col in tbl.Columns)
            {
                string name = col.ColumnName;
                if (string.IsNullOrEmpty(name)) continue;
                name = name.ToLower();
                if (sSQL.IndexOf(name) >= 0)
                {
                    // Returns the raw cell of row 0, which is DBNull when that cell is empty.
                    return tbl.Rows[0][name];
                }
            }
            return null;
        }

        public bool IsOracle
        {
            get
            {
                return false;
            }
        }

        public void Open()
        {
            // Reloads from the stored path; a dataset set through SetDataSet, which empties the
            // path, is kept as it is. With an empty path and no dataset the read fails.
            if (m_dts != null && string.IsNullOrEmpty(this.m_xml))
                return;
            this.ReadFromXML(this.m_xml);
        }

        public bool PopupDlg(int hWnd)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.FileName = this.m_xml;
            dlg.Filter = "DataSet导出的XML文件(*.xml)|*.xml|所有文件(*.*)|*.*";
            System.Windows.Forms.Control parent = null;
            // A zero handle shows the dialog without an owner window.
            if (hWnd != 0)
                parent = System.Windows.Forms.Control.FromHandle(new System.IntPtr(hWnd));
            System.Windows.Forms.DialogResult op = dlg.ShowDialog(parent);
            dlg.Dispose();
            if (op != System.Windows.Forms.DialogResult.OK)
                return false;
            // Only the path is stored; the data is read at the next Open.
            this.ConnStr = dlg.FileName;
            return true;
        }

        public int TableCount
        {
            get
            {
                if (m_dts == null)
                    return 0;
                return m_dts.Tables.Count;
            }
        }

        public string get_TableName(int nItemNo)
        {
            // Indexes that are negative or past the table count give an empty string. With no
            // dataset TableCount is 0, so every index does.
            if (nItemNo < 0)
                return string.Empty;
            if (nItemNo >= this.TableCount)
                return string.Empty;
            return m_dts.Tables[nItemNo].TableName;
        }

        #endregion
    }
}
