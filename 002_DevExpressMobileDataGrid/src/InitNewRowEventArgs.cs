/*
 * Event data holding the editable row for a new row; only the constructor sets it.
 */
using System;
namespace DevExpress.Mobile.DataGrid {
	public class InitNewRowEventArgs : EventArgs {
		IEditableRowData _EditableRowData;
		public IEditableRowData EditableRowData { get { return _EditableRowData; } private set { _EditableRowData = value; } }
		public InitNewRowEventArgs(IEditableRowData editableRowData) {
			EditableRowData = editableRowData;
		}
	}
}
