/*
 * Internal data source that adds selection control, row-to-source handle mapping, data refresh and
 * column generation on top of the public data source and sort-cache contracts.
 */
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IInnerGridDataSource : IGridDataSource, IGridDataSourceSupportSortCache {
        GridDataSourceSelection Selection { get; }
		int GetSourceRowHandle(int rowHandle);
		void PopulateSourceRowHandles(int[] rowHandles);
		void ResetSelection();
		int NotifyRowReplaced(int rowHandle);
		void ForceSetSelectedRow(int rowHandle);
        void RefreshData();
        IList<GridColumn> GenerateColumns();
    }
}
