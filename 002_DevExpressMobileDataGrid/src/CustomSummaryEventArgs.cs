using System;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// Asks for the value of a Custom summary. GroupInfo is null for a total summary; the
	/// handler reads the rows it needs and sets Value.
	/// </summary>
	public class CustomSummaryEventArgs : EventArgs {
		public GridColumnSummary Summary { get; private set; }
		public IGroupInfo GroupInfo { get; private set; }
		public object Value { get; set; }
		public CustomSummaryEventArgs(GridColumnSummary summary, IGroupInfo groupInfo) {
			Summary = summary;
			GroupInfo = groupInfo;
		}
	}
}
