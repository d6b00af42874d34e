/*
 * Supplies SummaryType.Max and the matching group-summary menu caption to
 * ColumnGroupSummaryCommandBase; the constructor only forwards the grid control to the base.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnGroupSummaryMaxCommand : ColumnGroupSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupSummaryMax; } }
        protected override SummaryType SummaryType { get { return SummaryType.Max; } }
        public ColumnGroupSummaryMaxCommand(GridControl control) : base(control) { }
    }
}
