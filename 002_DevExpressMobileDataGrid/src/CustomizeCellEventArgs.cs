using System;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// The cell being customized: its row, field and value.
	/// </summary>
	public class CustomizeCellEventArgs : EventArgs {
		public int RowHandle { get; private set; }
		public string FieldName { get; private set; }
		public object Value { get; private set; }
		public CustomizeCellEventArgs(int rowHandle, string fieldName, object value) {
			RowHandle = rowHandle;
			FieldName = fieldName;
			Value = value;
		}
	}
}
