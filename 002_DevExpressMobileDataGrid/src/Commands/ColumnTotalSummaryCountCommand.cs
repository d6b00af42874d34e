/*
 * Selects SummaryType.Count and its total-summary caption, so the inherited logic adds, updates or
 * checks a Count entry for the command column in TotalSummaries.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnTotalSummaryCountCommand : ColumnTotalSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnTotalSummaryCount; } }
        protected override SummaryType SummaryType { get { return SummaryType.Count; } }
        public ColumnTotalSummaryCountCommand(GridControl control) : base(control) { }
    }
}
