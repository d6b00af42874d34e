/*
 * Supplies SummaryType.Count and its group-summary menu caption to ColumnGroupSummaryCommandBase;
 * the constructor only passes the grid control on to the base.
 */
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnGroupSummaryCountCommand : ColumnGroupSummaryCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupSummaryCount; } }
        protected override SummaryType SummaryType { get { return SummaryType.Count; } }
        public ColumnGroupSummaryCountCommand(GridControl control) : base(control) { }
    }
}
