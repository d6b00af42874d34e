using System.Collections.ObjectModel;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// Summaries computed over one controller's rows: each summary added is bound to it.
	/// </summary>
	public class GridColumnSummaryCollection : ObservableCollection<GridColumnSummary> {
		readonly IGridDataController controller;
		public GridColumnSummaryCollection(IGridDataController controller) {
			this.controller = controller;
		}
		protected override void InsertItem(int index, GridColumnSummary item) {
			item.Controller = controller;
			base.InsertItem(index, item);
		}
		protected override void SetItem(int index, GridColumnSummary item) {
			item.Controller = controller;
			base.SetItem(index, item);
		}
		/// <summary>
		/// The rows changed: every summary is computed again when next read.
		/// </summary>
		public void Reset() {
			foreach(GridColumnSummary summary in this)
				summary.Reset();
		}
		/// <summary>
		/// The row order changed. Sum, Min, Max, Average and Count do not depend on it, but a
		/// Custom summary may.
		/// </summary>
		public void ResetSortedIndicesSummaries() {
			foreach(GridColumnSummary summary in this) {
				if(summary.Type == SummaryType.Custom)
					summary.Reset();
			}
		}
	}
}
