using System.Collections.Generic;
using DevExpress.Utils.Commands;
namespace DevExpress.Mobile.DataGrid.Commands {
	public abstract class ColumnGroupSummaryCommandBase : ColumnSummaryCommandBase {
		protected override IList<GridColumnSummary> Summaries {
			get { return Control.GroupSummaries; }
		}
		protected ColumnGroupSummaryCommandBase(GridControl control) : base(control) {
		}
		/// <summary>
		/// Replaces this column's group summary with a new one; other columns' summaries stay.
		/// </summary>
		protected override void AppendOrChangeSummary() {
			// An invalid column leaves the existing summaries unchanged.
			if(!IsColumnValid)
				return;
			GridColumnSummary summary = new GridColumnSummary();
			summary.FieldName = Column.FieldName;
			summary.Type = SummaryType;
			RemoveSummary();
			Summaries.Add(summary);
		}
	}
}
