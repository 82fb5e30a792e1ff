/*
 * Runs SQL text against SQL Server and returns one of four results: a scalar as a string, an
 * affected-row count, a table or a data set. It also lists tables and views from schema metadata.
 * As in the Oracle class, each method borrows the connection given to the constructor. Otherwise
 * it opens one from the stored string and closes and disposes it in a finally block, even on
 * error. A borrowed connection must already be open, since nothing here opens it. The connection
 * string comes whole, from four parts through setConnectionString, or later through strCnn.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections;
using System.Runtime.InteropServices;


namespace QData.Net.Dataset
{
    [ComVisible(false)]
    public class DataOperateSql: IDataOperate
    {
        
        #region IDataOperate 成员
        public DataOperateSql()
        {
        }

        public DataOperateSql(DbConnection conn)
        {
            // Only a SqlConnection is accepted; any other DbConnection, or null, makes the cast
            // give null and the constructor throws.
            __cnn = conn as SqlConnection;
            if (__cnn == null)
                throw new Exception("数据源无效.");
        }

        /// <summary>
        /// 建立一个数据库SQLSERVER的访问对象
        /// </summary>
        /// <param name="strServer">服务器名</param>
        /// <param name="strUID">数据库用户名</param>
        /// <param name="strPwd">数据库连接密码</param>
        /// <param name="strDatabaseName">数据库名</param>
        public DataOperateSql(string strServer, string strUID, string strPwd, string strDatabaseName)
        {
            // Builds the connection string first, then keeps copies of the four parts in fields;
            // changing strCnn later does not update those copies.
            setConnectionString(strServer, strUID, strPwd, strDatabaseName);
            objServer = strServer;
            objUid = strUID;
            objPwd = strPwd;
            objDBName = strDatabaseName;
        }

        public DataOperateSql(string strConn)
        {
            // The string is stored as given and not checked until the first query opens a
            // connection.
            strCnn = strConn;
        }

        /// <summary>
        /// Caller-owned connection. When it is set, strCnn is ignored and no method here opens,
        /// closes or disposes it.
        /// </summary>
        SqlConnection __cnn = null;

        public string CnnType
        {
            get
            {
                return "Sql";
            }
        }
        #endregion


        string _strCnn;
        public string strCnn
        {
            set
            {
                _strCnn = value;
            }
            get { return _strCnn; }
        }

        public string ExeReturnValue(string strSql)
        {
            string _value = null;
            // Open runs before the try, so a failed Open leaves nothing for the finally block to
            // close.
            SqlConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new SqlConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                SqlCommand myCmd = new SqlCommand(strSql, myCnn);
                // Gives null when the query returns no rows, because ExecuteScalar returns null.
                _value = myCmd.ExecuteScalar()?.ToString();
            }
            finally
            {
                // Only a connection opened by this method is closed, also when the command throws.
                if (__cnn == null)
                {
                    myCnn.Close();
                    myCnn.Dispose();
                }
            }
            return _value;
        }
        string objUid;
        string objPwd;
        string objServer;
        string objDBName;

        /// <summary>
        /// 设置连接字符串
        /// </summary>
        /// <param name="strServer">服务器名</param>
        /// <param name="strUID">数据库用户名</param>
        /// <param name="strPwd">数据库连接密码</param>
        /// <param name="strDataBaseName">数据库名</param>
        public void setConnectionString(string strServer, string strUID, string strPwd, string strDataBaseName)
        {
            // Uses a SQL Server login. For example, ("srv", "u", "p", "db") gives
            // "server=srv;uid=u;password=p;Database=db".
            strCnn = @"server=" + strServer + ";uid=" + strUID + ";password=" + strPwd + ";Database=" + strDataBaseName;
        }
        /// <summary>
        /// 运行一个无返回值的有SQL操作，一般为插入，修改，删除
        /// </summary>
        /// <param name="strSql">SQL语句</param>
        public int ExecuteNonQuery(string strSql)
        {
            int _result = -1;
            SqlConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new SqlConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                SqlCommand myCmd = new SqlCommand(strSql, myCnn);
                // Gives the rows touched by INSERT, UPDATE or DELETE, and -1 for statements such
                // as table creation.
                _result = myCmd.ExecuteNonQuery();
            }
            finally
            {
                if (__cnn == null)
                {
                    myCnn.Close();
                    myCnn.Dispose();
                }
            }
            return _result;
        }


        /// <summary>
        /// 执行 SQL 语句，并返回一个数据表
        /// </summary>
        public DataTable ExeReturnDataTable(string strSql)
        {
            DataTable _result = new DataTable();
            SqlConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new SqlConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                SqlDataAdapter myAdapter = new SqlDataAdapter(strSql, myCnn);
                // Only the first result set of the query fills the table.
                myAdapter.Fill(_result);
            }
            finally
            {
                if (__cnn == null)
                {
                    myCnn.Close();
                    myCnn.Dispose();
                }
            }
            return _result;
        }

        /// <summary>
        /// 执行 SQL 语句，并返回一个数据集
        /// </summary>
        public DataSet ExeReturnDataSet(string strSql)
        {
            DataSet _result = new DataSet();
            SqlConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new SqlConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                SqlDataAdapter myAdapter = new SqlDataAdapter(strSql, myCnn);
                // Each result set of the query becomes its own table in the data set.
                myAdapter.Fill(_result);
            }
            finally
            {
                if (__cnn == null)
                {
                    myCnn.Close();
                    myCnn.Dispose();
                }
            }
            return _result;
        }


        /// <summary>
        ///  获取数据库中的所有表名
        /// </summary>
        /// <returns>ArrayList对象的实例</returns>
        public ArrayList getTableNameForDataBase()
        {
            // Opens its own connection rather than calling ExeReturnDataTable, because GetSchema
            // is called on the connection object itself.
            SqlConnection theCnn = __cnn;
            if (theCnn == null)
            {
                theCnn = new SqlConnection(strCnn);
                theCnn.Open();
            }
            ArrayList arylist = new ArrayList();
            DataTable dt;
            try
            {
                // Schema metadata is used instead of a query, so no SQL text depends on the server
                // version.
                // The Tables collection holds views as well, so only base tables are asked for.
                dt = theCnn.GetSchema("Tables", new string[] { null, null, null, "BASE TABLE" });
                foreach (DataRow r in dt.Rows)
                {
                    // Only the bare name is kept, so tables of the same name in different schemas
                    // appear once each, without their schema.
                    string curStr = r["TABLE_NAME"].ToString();
                    arylist.Add(curStr);
                }
                dt = theCnn.GetSchema("Views");
                foreach (DataRow r in dt.Rows)
                {
                    string curStr = r["TABLE_NAME"].ToString();
                    // Views are marked by a suffix, so "Orders" becomes "Orders(View)". The entry
                    // is then not a plain object name and must be cut back before being used in
                    // SQL.
                    curStr += "(View)";
                    arylist.Add(curStr);
                }
            }
            finally
            {
                // Reached also when GetSchema throws, so an owned connection never stays open.
                if (__cnn == null)
                {
                    theCnn.Close();
                    theCnn.Dispose();
                }
            }
            return arylist;
        }
    }
}
