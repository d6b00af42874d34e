/*
 * Declares the data-change handler and the read-only view of processed grid data. That view covers
 * the row predicate, row and group counts, the selected row, the data source, and row and group
 * lookup by handle. GetRow accepts a row object to reuse.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Data;

namespace DevExpress.Mobile.DataGrid {
	public delegate void GridDataControllerDataChangedEventHandler(object sender, GridDataControllerDataChangedEventArgs args);

    public interface IGridDataController : IReadWriteDataProcessingLocker {
        event GridDataControllerDataChangedEventHandler DataChanged;
        Predicate<IRowData> Predicate { get ; }
        int RowCount { get ; }
        int GroupCount { get; }
        int SelectedRow { get; }
		IGridDataSource DataSource {get;}
		IRowData GetRow(int rowHandle, IRowData reuseRow);
		IGroupInfo GetGroupInfo(int rowHandle);
    }
}
