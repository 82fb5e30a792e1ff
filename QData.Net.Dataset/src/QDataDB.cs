/*
 * Adapts the IDataOperate backends to the COM-visible IQConnection interface. A backend is either
 * given at construction (an operator or a live connection sorted by its type) or chosen by Open
 * from the settings held in __conn. Those settings are edited through ConnStr or PopupDlg. Open
 * also caches the table names that TableCount and get_TableName read. Execute and
 * ExecuteToOneValue run SQL through the backend's DataTable path, and Close drops the backend so
 * Open can run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using IQData;

namespace QData.Net.Dataset
{
    /// <summary>
    /// 数据库类
    /// </summary>
    [System.Runtime.InteropServices.ProgId("QData.Net.Dataset.DataDB")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class QDataDB :  IQConnection
    {
        /// <summary>
        /// 数据连接信息对象
        /// </summary>
        IConnStr __conn = new IConnStr();
        /// <summary>
        /// 已经提供的数据库操作对象
        /// </summary>
        IDataOperate __oper = null;
        /// <summary>
        /// 获取所有的表名列表
        /// </summary>
        private List<string> __tables = new List<string>();

        #region 构造函数
        //公开的无参构造函数，主要用于Activator调用
        public QDataDB()
        {

        }
        /// <summary>
        /// 构造对象
        /// </summary>
        /// <param name="oper"></param>
        public QDataDB(IDataOperate oper)
        { 
            // The table-name cache is filled only by Open, and Open throws once __oper is set, so
            // TableCount stays 0 for objects built this way.
            __oper=oper;
        }

        /// <summary>
        /// 构造函数，传递一个已经打开的数据连接
        /// </summary>
        /// <param name="conn">已经打开的数据库连接</param>
        public QDataDB(System.Data.Common.DbConnection conn)
        {
            if (conn == null)
                throw new System.Exception("不可传递空的数据源.");
            // The first matching type picks the backend; any other DbConnection subclass is
            // rejected.
            if (conn is SqlConnection)
                __oper = new DataOperateSql(conn);
            else if (conn is System.Data.OracleClient.OracleConnection)
                __oper = new DataOperateOracle(conn);
            else if (conn is System.Data.OleDb.OleDbConnection)
                __oper = new DataOperateOleDb(conn);
            else
                throw new System.Exception("不可识别的数据源.");

        }
        #endregion

        #region 扩充方法

        /// <summary>
        /// 获取当前使用的数据库操作对象
        /// </summary>
        public IDataOperate Operate
        {
            get { return __oper; }
        }
        #endregion

        #region 实现IQConnection接口
        public void Close()
        {
            // Does not close a database connection; it only drops the operator reference, which
            // lets Open be called again. The settings in __conn are kept.
            __oper = null;
            __tables.Clear();
        }


        public string ConnStr
        {
            get
            {
                return __conn.ConnString;
            }
            set
            {
                __conn.ConnString = value;
            }
        }

        public string DRIVER
        {
            get { return "QData.Net.Dataset.DataDB"; }
        }

        /// <summary>
        /// Returns null instead of throwing when not opened or given empty SQL.
        /// </summary>
        public IQRecordset Execute(string sSQL)
        {
            if (__oper == null)
                return null;
            if (string.IsNullOrEmpty(sSQL))
                return null;
            DataTable dt = __oper.ExeReturnDataTable(sSQL);
            if (dt == null)
                return null;
            return new QTable(dt);
        }

        public void ExecuteNonQuery(string sSQL)
        {
            if (__oper == null)
                return;
            if (string.IsNullOrEmpty(sSQL))
                return;
            __oper.ExecuteNonQuery(sSQL);
        }

        /// <summary>
        /// Reads through a DataTable rather than ExeReturnValue, so the value keeps its column type
        /// (DBNull for SQL NULL) instead of becoming a string. It returns null when there are no
        /// rows or no columns.
        /// </summary>
        public object ExecuteToOneValue(string sSQL)
        {
            if (__oper == null)
                return null;
            if (string.IsNullOrEmpty(sSQL))
                return null;
            DataTable dt = __oper.ExeReturnDataTable(sSQL);
            if (dt == null)
                return null;
            if (dt.Rows.Count == 0)
                return null;
            if (dt.Columns.Count == 0)
                return null;
            return dt.Rows[0][0];

        }

        public bool IsOracle
        {
            get
            {
                // The comparison is case-insensitive, and a null or empty type counts as not
                // Oracle.
                if (string.IsNullOrEmpty( __conn.__type))
                    return false;
                return __conn.__type.ToLower() == "oracle";
            }
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        public void Open()
        {
            // Close must be called before opening again.
            if (__oper != null)
            {
                throw new System.Exception("数据库已经打开.");
            }
            __tables.Clear();
            // The type is matched case-insensitively against "access", "sql" and "oracle". The
            // access backend takes __db as its data source and ignores __host. The oracle backend
            // takes __host and ignores __db.
            if (__conn.__type.ToLower() == "access")
                __oper = new DataOperateOleDb(__conn.__db, __conn.__user, __conn.__pass);
            else if (__conn.__type.ToLower() == "sql")
                __oper = new DataOperateSql(__conn.__host, __conn.__user, __conn.__pass, __conn.__db);
            else if (__conn.__type.ToLower() == "oracle")
                __oper = new DataOperateOracle(__conn.__host, __conn.__user, __conn.__pass);
            else
                __oper = null;
            if (__oper == null)
            {
                throw new System.Exception("连接字符串不正确.");
            }

            // Table names are read once per Open, so later schema changes are not seen until Close
            // and Open.
            LoadTableNames();
        }

        public bool PopupDlg(int hWnd)
        {
            // The dialog edits a copy, and the copy is written back only on OK, so Cancel leaves
            // __conn untouched.
            frmServerSettings dlg = new frmServerSettings();
            dlg.__conn.CloneFrom(__conn);
            // FromHandle returns null when the handle is not a .NET control, e.g. 0 or a native
            // window. The dialog is then made topmost with a taskbar entry so it is not lost
            // behind other windows.
            Control c=Control.FromHandle(new IntPtr( hWnd));
            if (c == null)
            {
                dlg.ShowInTaskbar = true;
                dlg.TopMost = true;
            }
            bool bResult = dlg.ShowDialog(c) == System.Windows.Forms.DialogResult.OK;
            if (bResult)
                dlg.__conn.CloneTo(__conn);
            dlg.Dispose();
            return bResult;
        }

        /// <summary>
        /// 加载表名列表
        /// </summary>
        private void LoadTableNames()
        {
            this.__tables.Clear();
            if (__oper == null)
                return;
            // The list includes view entries with their "(View)" suffix, and each element is cast
            // to string by the foreach below.
            ArrayList al= __oper.getTableNameForDataBase();
            if (al == null)
                return;
            foreach (string s in al)
            {
                __tables.Add(s);
            }
        }

        public int TableCount
        {
            get { return __tables.Count; }
        }

        /// <summary>
        /// An index that is out of range, or a call while not opened, returns an empty string
        /// instead of throwing.
        /// </summary>
        public string get_TableName(int nItemNo)
        {
            if (__oper == null)
                return string.Empty;

            if (nItemNo < 0)
                return string.Empty;
            if (nItemNo >= __tables.Count)
                return string.Empty;
            return __tables[nItemNo];
        }

        #endregion
    }
}
