/*
 * Exposes a row's handle, its data object, and field lookup by name, either untyped or typed.
 */
namespace DevExpress.Mobile.DataGrid {
    public interface IRowData {
        int RowHandle { get; set; }
        object DataObject { get; }
        object GetFieldValue(string fieldName);
        T GetFieldValueGeneric<T>(string fieldName);
    }
}
