/*
 * Extends IRowData with writing a field value by field name.
 */
namespace DevExpress.Mobile.DataGrid {
	public interface IEditableRowData : IRowData {
		void SetFieldValue(string fieldName, object value);
	}
}
