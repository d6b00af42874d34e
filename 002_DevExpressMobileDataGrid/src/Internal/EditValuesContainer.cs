using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// The values of a row being edited, keyed by field name; editors bind to them through
	/// GetBindingPath. Nothing reaches the row until ApplyValues.
	/// </summary>
	public class EditValuesContainer : NotificationObject {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public IEditableRowData RowData { get; private set; }
		public EditValuesContainer(IEditableRowData rowData) {
			RowData = rowData;
		}
		public static string GetBindingPath(string fieldName) {
			return "[" + fieldName + "]";
		}
		/// <summary>
		/// A field not edited yet reads the row's value.
		/// </summary>
		public object this[string fieldName] {
			get {
				object value;
				if(values.TryGetValue(fieldName, out value))
					return value;
				return RowData == null ? null : RowData.GetFieldValue(fieldName);
			}
			set {
				values[fieldName] = value;
				OnPropertyChanged("Item[" + fieldName + "]");
			}
		}
		public void ApplyValues() {
			if(RowData == null)
				return;
			foreach(KeyValuePair<string, object> pair in values)
				RowData.SetFieldValue(pair.Key, pair.Value);
		}
	}
}
