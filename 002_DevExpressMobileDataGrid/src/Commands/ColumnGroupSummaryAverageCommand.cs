/*
 * Group-summary menu command that gives the Average type and its caption id to
 * ColumnGroupSummaryCommandBase, which replaces the column's entry in the grid's GroupSummaries.
 */
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
namespace DevExpress.Mobile.DataGrid.Commands {
	public class ColumnGroupSummaryAverageCommand : ColumnGroupSummaryCommandBase {
		public override GridStringId MenuCaptionStringId {
			get { return GridStringId.MenuCmd_ColumnGroupSummaryAverage; }
		}
		protected override SummaryType SummaryType { get { return SummaryType.Average; } }
		public ColumnGroupSummaryAverageCommand(GridControl control) : base(control) { }
	}
}
