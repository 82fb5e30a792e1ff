using System.Collections;
using System.Data;
namespace QData.Net.Dataset
{
	/// <summary>
	/// 数据库操作基类
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface IDataOperate
	{
		/// <summary>
		/// 获取或设置连接字符串
		/// </summary>
		string strCnn{get;set;}
		/// <summary>
		/// Gives the provider kind ("Oledb" for the OLE DB class); it is fixed per class and cannot
		/// be set.
		/// </summary>
		string CnnType{get;}
		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="strSql">SQL语句</param>
		/// <returns>返回受影响行数</returns>
		int ExecuteNonQuery(string strSql);

		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="strSql">SQL语句</param>
		/// <returns>DataTable 类型的表</returns>
		DataTable ExeReturnDataTable(string strSql);

		/// <summary>
		/// 执行SQL语句，要求数据库返回DataSet对象
		/// </summary>
		/// <param name="strSql"></param>
		/// <returns>DataSet 对象</returns>
		DataSet ExeReturnDataSet(string strSql);

		/// <summary>
		/// 执行SQL语句，返回 第1行，第1列的值
		/// </summary>
		/// <param name="strSql"></param>
        /// <returns></returns>
		string ExeReturnValue(string strSql);

		/// <summary>
		/// 获取数据库表名列表
		/// </summary>
		/// <returns></returns>
		ArrayList getTableNameForDataBase();
	}
}
