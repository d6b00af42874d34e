/*
 * Supplies SummaryType.Sum and the matching group-summary menu caption to
 * ColumnGroupSummaryCommandBase; the constructor only forwards the grid control to the base.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnGroupSummarySumCommand : ColumnGroupSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupSummarySum; } }
        protected override SummaryType SummaryType { get { return SummaryType.Sum; } }
        public ColumnGroupSummarySumCommand(GridControl control) : base(control) { }
    }
}
