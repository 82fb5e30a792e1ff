/*
 * Stands for one column of a QTable. Every property forwards to the table with the stored index,
 * so values are read and written at access time and not cached.
 */
using System;
using IQData;
using System.Runtime.InteropServices;

namespace QData.Net.Dataset
{
    [ComVisible(false)]
    [ProgId("QData.Net.Dataset.Field")]
    public partial class QField : IQData.IQField
    {
        private QTable m_rs;
        /// <summary>
        /// The index is passed unchanged to each QTable call, so it must be a form QTable accepts.
        /// </summary>
        private object vIndex;

        public QField(QTable rs, object index)
        {
            m_rs = rs;
            vIndex = index;
        }

        #region IQField 成员

        public object Value
        {
            get
            {
                return m_rs.get_Collect(vIndex);
            }
            set
            {
                m_rs.set_Collect(vIndex, value);
            }
        }

        public string Name
        {
            get
            {
                return m_rs.FieldName(vIndex);
            }
        }

        public QDataTypeEnum Type
        {
            get
            {
                return m_rs.FieldType(vIndex);
            }
        }

        public bool IsKeyColum
        {
            get
            {
                // Always false; this field never reports a key column.
                return false;
            }
        }

        public int Length
        {
            get
            {
                return m_rs.FieldLength(vIndex);
            }
        }

        public string BaseColumnName
        {
            get
            {
                // Returns the same text as Name.
                return m_rs.FieldName(vIndex);
            }
        }

        #endregion
    }
}
