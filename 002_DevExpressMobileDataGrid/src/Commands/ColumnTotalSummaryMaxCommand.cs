/*
 * Selects SummaryType.Max and its total-summary caption, so the inherited logic adds, updates or
 * checks a Max entry for the command column.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnTotalSummaryMaxCommand : ColumnTotalSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnTotalSummaryMax; } }
        protected override SummaryType SummaryType { get { return SummaryType.Max; } }
        public ColumnTotalSummaryMaxCommand(GridControl control) : base(control) { }
    }
}
