using System.Collections.Generic;
using System.Text;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// What a group row shows: the grouped column, the group's value and the text of its
	/// summaries, which GenerateGroupSummaryText computes and reports through PropertyChanged.
	/// </summary>
	public class GroupData : NotificationObject {
		readonly IReadOnlyList<GridColumnSummary> summaries;
		string summaryText = string.Empty;
		public GridColumn Column { get; private set; }
		public object Value { get; private set; }
		public string SummaryText { get { return summaryText; } }
		public GroupData(GridColumn column, object value, IReadOnlyList<GridColumnSummary> summaries) {
			Column = column;
			Value = value;
			this.summaries = summaries;
		}
		public void GenerateGroupSummaryText() {
			StringBuilder text = new StringBuilder();
			if(summaries != null) {
				foreach(GridColumnSummary summary in summaries) {
					if(summary.Type == SummaryType.None)
						continue;
					if(text.Length > 0)
						text.Append(", ");
					text.Append(TotalSummaryItemData.GetSummaryText(summary, Column == null ? null : Column.DisplayFormat, GridStringId.GroupSummaryDisplayFormat).Trim());
				}
			}
			summaryText = text.ToString();
			OnPropertyChanged("SummaryText");
		}
	}
}
