/*
 * Exposes one column of a QTable by keeping the table and the index as given, either a column
 * number or a name. Each property asks the table at call time, so Value follows the table's
 * current row after every move.
 */
using System;
using System.Runtime.InteropServices;
using IQData;

namespace QData.Net.Text
{
	[ProgId("QData.Net.Text.Field")]
	[ComVisible(false)]
	public class QField : IQField
	{
		#region Fields
		private QTable m_rs;
		private object vIndex;
		#endregion
		#region Constructors
		internal QField(QTable rs, object index)
		{
			m_rs = rs;
			vIndex = index;
		}
		#endregion
		#region Properties
		public object Value
		{
			get { return m_rs.get_Collect(vIndex); }
			set { m_rs.set_Collect(vIndex, value); }
		}
		public string Name
		{
			get { return m_rs.FieldName(vIndex); }
		}
		public QDataTypeEnum Type
		{
			get { return m_rs.FieldType(vIndex); }
		}
		public bool IsKeyColum
		{
			get { return false; }
		}
		public int Length
		{
			get { return m_rs.FieldLength(vIndex); }
		}
		public string BaseColumnName
		{
			get { return m_rs.FieldName(vIndex); }
		}
		public string BaseTableName
		{
			get { throw new NotSupportedException(); }
		}
		#endregion
	}
}
