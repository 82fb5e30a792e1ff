// Stand-in for the report engine's IQData type library, which the engine hands to the data
// drivers it loads and which can't be had here: only the members the drivers implement.
// COM indexed properties appear as the methods the drivers write (get_Collect, get_Item, ...).
namespace IQData
{
    public enum QDataTypeEnum
    {
        QELEM_STRING,
        QELEM_WSTRING,
        QELEM_BOOLEAN,
        QELEM_SHORT,
        QELEM_INT,
        QELEM_FLOAT,
        QELEM_DOUBLE,
        QELEM_DECIMAL,
        QELEM_DATE,
        QELEM_UDT
    }

    public interface IQField
    {
        object Value { get; set; }
        string Name { get; }
        QDataTypeEnum Type { get; }
        bool IsKeyColum { get; }
        int Length { get; }
        string BaseColumnName { get; }
    }

    public interface IQFields
    {
        int Count { get; }
        IQField get_Item(object vIndex);
    }

    public interface IQRecordset
    {
        bool EOF { get; }
        bool BOF { get; }
        int RecordCount { get; }
        long AbsolutePosition { get; }
        IQFields Fields { get; }
        object get_Collect(object vIndex);
        void set_Collect(object vIndex, object pVal);
        void MoveFirst();
        void MovePrevious();
        void MoveNext();
        void MoveLast();
        void AddNew();
        void Delete();
        void Update();
        void CancelUpdate();
        void CheckKeyColums();
        void Close();
    }

    public interface IQConnection
    {
        string ConnStr { get; set; }
        string DRIVER { get; }
        bool IsOracle { get; }
        int TableCount { get; }
        string get_TableName(int nItemNo);
        void Open();
        void Close();
        bool PopupDlg(int hWnd);
        IQRecordset Execute(string sSQL);
        void ExecuteNonQuery(string sSQL);
        object ExecuteToOneValue(string sSQL);
    }
}
