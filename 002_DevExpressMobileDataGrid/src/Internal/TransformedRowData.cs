/*
 * Row wrappers that pass each call to an inner IRowData and run field values through
 * TransformValue; ValueRowData applies no change. RowHandle reads and writes the inner row
 * directly.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	public abstract class TransformedRowData : IRowData {
		public IRowData RowData { get; set; }
		#region IRowData Members
		public int RowHandle {
			get { return RowData.RowHandle; }
			set { RowData.RowHandle = value; }
		}
		public object DataObject {
			get { return RowData.DataObject; }
		}
		public object GetFieldValue(string fieldName) {
			return TransformValue(RowData.GetFieldValue(fieldName));
		}
		public T GetFieldValueGeneric<T>(string fieldName) {
			// The generic value is boxed through TransformValue and cast back to T. A transform
			// that returns another type therefore throws InvalidCastException.
			return (T)TransformValue(RowData.GetFieldValueGeneric<T>(fieldName));
		}
		#endregion
		protected abstract object TransformValue(object value);

		public virtual object GetGroupValue(object transformedValue) {
			return transformedValue;
		}
	}
	public class ValueRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			return value;
		}
	}
}
