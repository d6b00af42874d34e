/*
 * Supplies SummaryType.Min and the matching group-summary menu caption to
 * ColumnGroupSummaryCommandBase; the constructor only forwards the grid control to the base.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnGroupSummaryMinCommand : ColumnGroupSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupSummaryMin; } }
        protected override SummaryType SummaryType { get { return SummaryType.Min; } }
        public ColumnGroupSummaryMinCommand(GridControl control) : base(control) { }
    }
}
