/*
 * Selects SummaryType.Average and its total-summary caption, so ColumnTotalSummaryCommandBase
 * adds, updates or checks an Average entry for the command column in TotalSummaries.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnTotalSummaryAverageCommand : ColumnTotalSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnTotalSummaryAverage; } }
        protected override SummaryType SummaryType { get { return SummaryType.Average; } }
        public ColumnTotalSummaryAverageCommand(GridControl control) : base(control) { }
    }
}
