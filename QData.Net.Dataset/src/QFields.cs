/*
 * Presents a QTable's columns as a collection whose Count and get_Item both forward to the table.
 */
using IQData;
using System.Runtime.InteropServices;

namespace QData.Net.Dataset
{
    [ComVisible(false)]
    [ProgId("QData.Net.Dataset.Fields")]
    public class QFields : IQData.IQFields
    {
        QTable m_rs;

        public QFields(QTable rs)
        {
            m_rs = rs;
        }

        #region IQFields 成员

        public int Count
        {
            get
            {
                return m_rs.FieldCount();
            }
        }

        public IQData.IQField get_Item(object vIndex)
        {
            return m_rs.Field(vIndex);
        }

        #endregion
    }
}
