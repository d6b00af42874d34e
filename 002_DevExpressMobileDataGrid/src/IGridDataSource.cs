/*
 * Contract for the row store behind the grid: row and group change events, row count, selection,
 * sorting support, and creating, fetching, adding and deleting rows by handle.
 */
using System.Collections.Specialized;

namespace DevExpress.Mobile.DataGrid {
    public interface IGridDataSource {
		event NotifyCollectionChangedEventHandler RowCollectionChanged;
		event NotifyCollectionChangedEventHandler GroupCollectionChanged;
		int RowCount { get; }
		int SelectedRow { get; set; }
		bool SupportsSorting { get; }
		IEditableRowData CreateNewRow();
		IRowData GetRow(int rowHandle, IRowData reuseRow);
		int AddNewRow(IEditableRowData rowData);
		int DeleteRow(int rowHandle);
    }
}
