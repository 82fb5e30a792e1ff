/*
 * Runs SQL text against an Oracle database and returns one of four results: a scalar as a string,
 * an affected-row count, a table or a data set. It also lists the current user's tables and views.
 * Each query method borrows the connection given to the constructor if there is one. Otherwise it
 * opens a new connection from the stored connection string and closes and disposes it in a finally
 * block. A borrowed connection is never opened or closed here, so the caller must open it first
 * and keep it open. The table listing calls ExeReturnDataTable and so follows the same connection
 * rule.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.Common;
using System.Collections;
using System.Runtime.InteropServices;

namespace QData.Net.Dataset
{
    [ComVisible(false)]
    public class DataOperateOracle: IDataOperate
    {
        /// <summary>
        /// The connection string is read again at each call, so setting strCnn affects the next
        /// query. It is used only when no connection was passed in.
        /// </summary>
        string _strCnn;
        /// <summary>
        /// Caller-owned connection. When it is set, the stored string is ignored and no method here
        /// opens, closes or disposes it.
        /// </summary>
        OracleConnection __cnn = null;

        public DataOperateOracle(string strDataSource, string strUID, string strPwd)
        {
            // Signs in with the given user and password, inserting the values into the string as
            // given.
            strCnn = @"Data Source=" + strDataSource + ";User Id=" + strUID + ";Password=" + strPwd + ";Integrated Security=no;";
        }

        public DataOperateOracle(string strDataSource)
        {
            // Uses the current Windows account instead of a user name and password.
            strCnn = @"Data Source=" + strDataSource + ";Integrated Security=yes;";
        }
        /// <summary>
        /// Leaves both the string and the connection empty, so strCnn must be set before the first
        /// query or opening the new connection fails.
        /// </summary>
        public DataOperateOracle()
        {
        }

        /// <summary>
        /// Accepts only an OracleConnection; any other DbConnection, or null, makes the cast give
        /// null and the constructor throws.
        /// </summary>
        public DataOperateOracle(DbConnection conn)
        {
            __cnn = conn as OracleConnection;
            if (__cnn == null)
                throw new Exception("数据源无效.");
        }

        public string CnnType
        {
            get
            {
                return "Oracle";
            }
        }

        #region IDataOperate 成员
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
            // Open runs before the try, so if it fails the finally block has nothing to close and
            // the exception reaches the caller.
            OracleConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new OracleConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                OracleCommand myCmd = new OracleCommand(strSql, myCnn);
                // Gives null when the query returns no rows, since ExecuteScalar then yields null.
                _value = myCmd.ExecuteScalar()?.ToString();
            }
            finally
            {
                // Only a connection opened here is closed, also when the command throws.
                if (__cnn == null)
                {
                    myCnn.Close();
                    myCnn.Dispose();
                }
            }
            return _value;
        }

        public int ExecuteNonQuery(string strSql)
        {
            int _result = -1;
            OracleConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new OracleConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                OracleCommand myCmd = new OracleCommand(strSql, myCnn);
                // The count of affected rows is as reported by the provider.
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
            OracleConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new OracleConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                OracleDataAdapter myAdapter = new OracleDataAdapter(strSql, myCnn);
                // Fill into a DataTable takes only the first result set of the query, and it
                // leaves an already open connection open.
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
            OracleConnection myCnn = __cnn;
            if (myCnn == null)
            {
                myCnn = new OracleConnection(strCnn);
                myCnn.Open();
            }
            try
            {
                OracleDataAdapter myAdapter = new OracleDataAdapter(strSql, myCnn);
                // Each result set of the query becomes its own table in the data set, named by the
                // adapter's defaults.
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
            ArrayList _list = new ArrayList();

            // Tables and views of the current user only; the two lists are simply joined in this
            // order.
            // An error in either query reaches the caller rather than leaving the list short.
            string sql = "select table_name from user_tables";
            {
                // When no connection is shared, each of the two queries opens and closes its own
                // connection.
                DataTable dt = this.ExeReturnDataTable(sql);
                foreach(DataRow row in dt.Rows ) 
                {
                    _list.Add(row[0].ToString());
                }
            }

            sql = "select view_name from user_views";
            {
                DataTable dt = this.ExeReturnDataTable(sql);
                foreach(DataRow row in dt.Rows ) 
                {
                    _list.Add(row[0].ToString());
                }
            }
           
            return _list;
        }

        #endregion
    }
}
