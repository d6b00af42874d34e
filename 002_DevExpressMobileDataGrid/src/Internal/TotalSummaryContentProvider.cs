/*
 * Supplies the cells of the total summary row. For each visible column it builds a
 * TotalSummaryView around the column's summary label. For the cell data, it wraps the summary
 * whose FieldName matches the column in a TotalSummaryItemData. It reports zero rows and groups
 * and ignores data changes and cell-setting restores. Content is invalidated only when a new
 * summaries collection is assigned.
 */
using System.Collections.Generic;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class TotalSummaryContentProvider : BaseContentProvider {
		private IList<GridColumnSummary> TotalSummaries { get; set; }
		protected override int RowCount { get { return 0; } }
		protected override int GroupCount { get { return 0; } }
		public TotalSummaryContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData) : base(dataController, rowHeight, horizontalScrollingData) {}
		protected override BaseCellView CreateView(int cellHandle) {
			// cellHandle indexes VisibleColumns directly.
			TotalSummaryView view = new TotalSummaryView(VisibleColumns[cellHandle].CreateTotalSummaryLabel());
			view.VerticalOptions = LayoutOptions.FillAndExpand;
			view.HorizontalOptions = LayoutOptions.FillAndExpand;
			view.Padding = CurrentTheme.CellCustomizer.Padding;
			return view;
		}
		protected override void RestoreCellSettings(BaseCellView cellView, int cellHandle) { }
		protected override void HandleDataChanged(object sender, GridDataControllerDataChangedEventArgs args) { }
		protected override CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
			GridColumnSummary summary = GetSummaryForColumn(VisibleColumns[cellHandle].FieldName);
			if(summary != null) {
				// A reused CellData is overwritten in place, with a new TotalSummaryItemData as
				// its Value.
				CellData cellData = reuseCellData == null ? new CellData() : reuseCellData;
				cellData.Value = new TotalSummaryItemData(summary, VisibleColumns[cellHandle].DisplayFormat);
				return cellData;
			}
			// Columns without a summary get null, which TotalSummaryContainer skips when binding.
			return null;
		}
		private GridColumnSummary GetSummaryForColumn(string fieldName) {
			if(TotalSummaries == null)
				return null;
			// The first summary with a matching field name wins; later duplicates are ignored.
			foreach(GridColumnSummary summary in TotalSummaries)
				if(summary.FieldName == fieldName) {
					return summary;
				}
			return null;
		}
		public void SetTotalSummariesCollection(IList<GridColumnSummary> totalSummaries) {
			TotalSummaries = totalSummaries;
			// Invalidates with the hard-drop flag set, which makes TotalSummaryContainer recreate
			// its layout.
			DelegateInvalidateContent(true, false);
		}
	}
}
