/*
 * Selects SummaryType.None, so executing removes every TotalSummaries entry for the command
 * column, and the command shows as checked while none exists.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnTotalSummaryNoneCommand : ColumnTotalSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnTotalSummaryNone; } }
        protected override SummaryType SummaryType { get { return SummaryType.None; } }
        public ColumnTotalSummaryNoneCommand(GridControl control) : base(control) { }
    }
}
