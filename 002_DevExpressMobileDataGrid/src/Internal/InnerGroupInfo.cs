using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// One group of a grouped source: its handle (~index), value, rows and summaries.
	/// </summary>
	public class InnerGroupInfo : IGroupInfo {
		List<GridColumnSummary> summaries = new List<GridColumnSummary>();
		public string FieldName { get; internal set; }
		public object Value { get; internal set; }
		public IReadOnlyList<GridColumnSummary> Summaries { get { return summaries; } }
		public bool IsCollapsed { get; internal set; }
		public int GroupRowHandle { get; internal set; }
		public int FirstRowHandle { get; internal set; }
		public int LastRowHandle { get; internal set; }
		public int RowCount { get { return LastRowHandle - FirstRowHandle + 1; } }
		/// <summary>
		/// Copies the summary definitions and binds the copies to this group's rows.
		/// </summary>
		internal void SetSummaries(IEnumerable<GridColumnSummary> definitions, IGridDataController controller) {
			List<GridColumnSummary> list = new List<GridColumnSummary>();
			foreach(GridColumnSummary definition in definitions) {
				GridColumnSummary summary = definition.Clone();
				summary.Controller = controller;
				summary.IsGroupSummary = true;
				summary.GroupInfo = this;
				summary.RowHandleFrom = FirstRowHandle;
				summary.RowHandleTo = LastRowHandle;
				list.Add(summary);
			}
			summaries = list;
		}
	}
}
