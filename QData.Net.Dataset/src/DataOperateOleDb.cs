/*
 * Runs SQL text against an OLE DB data source and returns an affected-row count, the first cell as
 * text, a filled DataTable or DataSet, or a list of table and view names. It works in one of two
 * modes. If built from an existing connection, every call reuses that connection and leaves it
 * open. Otherwise each call opens its own connection from the stored connection string and closes
 * and disposes it in a finally block, so nothing stays open between calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
namespace QData.Net.Dataset
{
	/// <summary>
	/// 数据库操作基类
	/// 使用OLEDB方式连接数据源
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DataOperateOleDb : IDataOperate
	{
		/// <summary>
		/// Used only when no caller connection is held; set by the string constructors,
		/// setConnectString or the strCnn property.
		/// </summary>
		private string _strCnn=null;

		/// <summary>
		/// Connection supplied by the caller. While it is non-null, every method runs on it and
		/// never closes it, so the caller owns its lifetime.
		/// </summary>
		private System.Data.OleDb.OleDbConnection __cnn=null;
		
		/// <summary>
		/// Leaves strCnn null, so strCnn or setConnectString must be set before any query method is
		/// called.
		/// </summary>
		public DataOperateOleDb()
		{
		}

		/// <summary>
		/// 根据已经打开的连接对象构造一个数据库操作对象
		/// </summary>
		/// <param name="conn">System.Data.Common.DbConnection 已经属于Oledb数据源</param>
		public DataOperateOleDb(System.Data.Common.DbConnection conn)
		{
			// The as-cast yields null for any other connection type, so a SqlConnection, for
			// example, is rejected here instead of failing at the first query.
			__cnn=conn as System.Data.OleDb.OleDbConnection;
			if(__cnn==null)
				throw new System.Exception("数据源无效.");
		}
		/// <summary>
		/// 构造函数,3参数
		/// </summary>
		/// <param name="strDataSource">数据源</param>
		/// <param name="strUID">登录用户名</param>
		/// <param name="strPwd">登录密码</param>
		public DataOperateOleDb(string strDataSource,string strUID,string strPwd)
		{
			// Values are concatenated unescaped, e.g. ("a.mdb", "u", "p") ends the string with
			// ";Data Source=a.mdb;User Id=u;Password=p".
			this.strCnn="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+strDataSource+";User Id="+strUID+";Password="+strPwd;
		}

		public DataOperateOleDb(string strDataSource )
		{
			this.strCnn="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+strDataSource;
		}

		#region 公共方法
		public string CnnType
		{
			get
			{
				return "Oledb";
			}
		}
		/// <summary>
		/// 获取或设置连接字符串
		/// </summary>
		public string strCnn
		{
			get{return _strCnn;}
			set{_strCnn=value;}
		}
		/// <summary>
		/// 设置连接字符串,1参
		/// </summary>
		/// <param name="strDataSource">数据源</param>
		public void setConnectString(string strDataSource)
		{
			this.strCnn="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+strDataSource;
		}

		/// <summary>
		/// 设置连接字符串，3参
		/// </summary>
		/// <param name="strDataSource">数据源</param>
		/// <param name="strUID">用户名</param>
		/// <param name="strPwd">密码</param>
		public void setConnectString(string strDataSource,string strUID,string strPwd)
		{
			this.strCnn="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+strDataSource+";User Id="+strUID+";Password="+strPwd;
		}

		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="strSql">SQL语句</param>
		/// <returns>返回受影响行数</returns>
		public int ExecuteNonQuery(string strSql)
		{
			// Always overwritten when the command runs; if it throws, the exception reaches the
			// caller after the finally block runs.
			int nNoneQuery=-1;
			System.Data.OleDb.OleDbConnection conn=this.__cnn;
			if(conn==null)
			{
				// Opened before the try block, so a failed Open leaves nothing to close.
				conn    = new System.Data.OleDb.OleDbConnection(strCnn);
			    conn.Open();
			}
			try
			{
			    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSql,conn);
				nNoneQuery=cmd.ExecuteNonQuery();
			}
			finally
			{
				// Tested against the field rather than conn, so only a connection this call opened is
				// disposed, whether or not the command throws.
				if(this.__cnn==null)
				{
					conn.Close();
					conn.Dispose();		
				}
			}
			return  nNoneQuery;
		}
		
		/// <summary>
		/// 执行SQL语句，返回 第1行，第1列的值
		/// </summary>
		/// <param name="strSql"></param>
        /// <returns></returns>
		public string ExeReturnValue(string strSql)
		{
			string strResult=null;
			System.Data.OleDb.OleDbConnection conn=this.__cnn;
			if(conn==null)
			{
				conn   = new System.Data.OleDb.OleDbConnection(strCnn);
				conn.Open();
			}
			try
			{
				System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSql,conn);
				// A null result from ExecuteScalar (no rows) returns null; a DBNull result becomes
				// an empty string.
				strResult=cmd.ExecuteScalar()?.ToString();
			}
			finally
			{
				if(this.__cnn==null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return strResult;
		}
		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="strSql">SQL语句</param>
		/// <returns>DataTable 类型的表</returns>
		public DataTable ExeReturnDataTable(string strSql)
		{

			// A query that returns no rows still yields a table with its columns and zero rows.
			DataTable dtResult=new DataTable();
			System.Data.OleDb.OleDbConnection conn=this.__cnn;
			if(conn==null)
			{
				conn   = new System.Data.OleDb.OleDbConnection(strCnn);
				conn.Open();
			}
			try
			{
				System.Data.OleDb.OleDbDataAdapter myCommand = new System.Data.OleDb.OleDbDataAdapter(strSql,conn);
				myCommand.Fill(dtResult);
			}
			finally
			{
				if(this.__cnn==null)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return dtResult;
           
		}

		/// <summary>
		/// 执行SQL语句，要求数据库返回DataSet对象
		/// </summary>
		/// <param name="strSql"></param>
		/// <returns>DataSet 对象</returns>
		public DataSet ExeReturnDataSet(string strSql)
		{
			// Fill adds one table per result set returned by the statement.
			DataSet datasetResult=new DataSet();
			System.Data.OleDb.OleDbConnection conn=this.__cnn;
			if(conn==null)
			{
				conn   = new System.Data.OleDb.OleDbConnection(strCnn);
				conn.Open();
			}
			try
			{
				System.Data.OleDb.OleDbDataAdapter myCommand = new System.Data.OleDb.OleDbDataAdapter(strSql,conn);
				myCommand.Fill(datasetResult);
			}
			finally
			{
				if(this.__cnn==null)
				{
					conn.Close();
					conn.Dispose();	
				}
			}
			return datasetResult;
		}

		/// <summary>
		/// 获取数据库表名列表
		/// </summary>
		/// <returns></returns>
		public ArrayList getTableNameForDataBase()
		{

			System.Data.OleDb.OleDbConnection conn=this.__cnn;
			if(conn==null)
			{
				conn   = new System.Data.OleDb.OleDbConnection(strCnn);
				conn.Open();
			}
			ArrayList alResult=new ArrayList();
			DataTable dt;
			try
			{
				// The restriction array is catalog, schema, table name, table type; only the type
				// is set, so every object of type TABLE is returned.
				dt=conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[]{null,null,null,"TABLE"}); 
				foreach(DataRow row in dt.Rows)
				{
					string strTableName=row["TABLE_NAME"].ToString();
					alResult.Add(strTableName);
				}
				// Views are appended after all tables with a suffix, e.g. a view Q1 is listed as
				// "Q1(View)", so callers get display names, not raw names.
				dt=conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[]{null,null,null,"VIEW"}); 
				foreach(DataRow row in dt.Rows)
				{
					string strTableName=row["TABLE_NAME"].ToString();
					strTableName+="(View)";
					alResult.Add(strTableName);
				}
			}
			finally
			{
				if(this.__cnn==null)
				{
					conn.Close();
					conn.Dispose();	
				}
			}
			return alResult;
		}

		#endregion
	}
}
