/*
 * Describes one group: its field and value, its summaries, a collapsed flag, and the row handles
 * bounding it.
 */
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid {
    public interface IGroupInfo {
		string FieldName { get; }
		object Value { get; }
		IReadOnlyList<GridColumnSummary> Summaries { get; }
		bool IsCollapsed { get; }
		int GroupRowHandle { get; }
		int FirstRowHandle { get; }
		int LastRowHandle { get; }
		int RowCount { get; }
    }
}
