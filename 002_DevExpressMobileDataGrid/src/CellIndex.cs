namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A cell's place: the row handle, the column's field name and its FieldID (-1 when the column
	/// has none).
	/// </summary>
	public class CellIndex {
		public int RowHandle { get; private set; }
		public string FieldName { get; private set; }
		public int FieldID { get; private set; }
		public CellIndex(int rowHandle, string fieldName, int fieldID) {
			RowHandle = rowHandle;
			FieldName = fieldName;
			FieldID = fieldID;
		}
		public override bool Equals(object obj) {
			CellIndex other = obj as CellIndex;
			return other != null && other.RowHandle == RowHandle && other.FieldName == FieldName && other.FieldID == FieldID;
		}
		public override int GetHashCode() {
			return RowHandle ^ FieldID ^ (FieldName == null ? 0 : FieldName.GetHashCode());
		}
	}
}
