/*
 * Fixes the sort order at Descending and supplies its menu caption, so ColumnSortCommandBase
 * applies, enables and checks descending order on the command column.
 */
using DevExpress.Data;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnSortDescendingCommand : ColumnSortCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnSortDescending; } }
        protected override ColumnSortOrder SortOrder { get { return ColumnSortOrder.Descending; } }
        public ColumnSortDescendingCommand(GridControl control) : base(control) { }
    }
}
