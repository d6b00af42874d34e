/*
 * Selects SummaryType.Sum and its total-summary caption, so the inherited logic adds, updates or
 * checks a Sum entry for the command column.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnTotalSummarySumCommand : ColumnTotalSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnTotalSummarySum; } }
        protected override SummaryType SummaryType { get { return SummaryType.Sum; } }
        public ColumnTotalSummarySumCommand(GridControl control) : base(control) { }
    }
}
