/*
 * Lists a QTable's columns. Count is the number of header columns, and an item for an unknown name
 * is null.
 */
using System.Runtime.InteropServices;
using IQData;

namespace QData.Net.Text
{
	[ProgId("QData.Net.Text.Fields")]
	[ComVisible(false)]
	public class QFields: IQFields
	{
		#region Fields
		private QTable m_rs;
		#endregion
		#region Constructors
		internal QFields(QTable rs)
		{
			m_rs = rs;
		}
		#endregion
		#region Properties
		public int Count
		{
			get { return m_rs.FieldCount(); }
		}
		#endregion
		#region Methods
		public IQField get_Item(object vIndex)
		{
			return m_rs.Field(vIndex);
		}
		#endregion
	}
}
