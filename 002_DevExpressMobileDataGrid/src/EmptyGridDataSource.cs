/*
 * A source with no rows: it raises no change events, gives null rows and refuses adds and deletes,
 * while SelectedRow keeps whatever is assigned.
 */
using System.Collections.Specialized;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A source with no rows, standing where no source is set.
	/// </summary>
	public class EmptyGridDataSource : IGridDataSource {
		public event NotifyCollectionChangedEventHandler RowCollectionChanged;
		public event NotifyCollectionChangedEventHandler GroupCollectionChanged;
		public int RowCount { get { return 0; } }
		public int SelectedRow { get; set; }
		public bool SupportsSorting { get { return false; } }
		public IEditableRowData CreateNewRow() {
			return null;
		}
		public IRowData GetRow(int rowHandle, IRowData reuseRow) {
			return null;
		}
		public int AddNewRow(IEditableRowData rowData) {
			// int.MinValue is also what the grid uses to mean no row.
			return int.MinValue;
		}
		public int DeleteRow(int rowHandle) {
			return int.MinValue;
		}
	}
}
