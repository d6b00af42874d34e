/*
 * Selects SummaryType.Min and its total-summary caption, so the inherited logic adds, updates or
 * checks a Min entry for the command column.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnTotalSummaryMinCommand : ColumnTotalSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnTotalSummaryMin; } }
        protected override SummaryType SummaryType { get { return SummaryType.Min; } }
        public ColumnTotalSummaryMinCommand(GridControl control) : base(control) { }
    }
}
