/*
 * Fixes the sort order at Ascending and supplies its menu caption, so ColumnSortCommandBase
 * applies, enables and checks ascending order on the command column.
 */
using DevExpress.Data;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnSortAscendingCommand : ColumnSortCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnSortAscending; } }
        protected override ColumnSortOrder SortOrder { get { return ColumnSortOrder.Ascending; } }
        public ColumnSortAscendingCommand(GridControl control) : base(control) { }
    }
}
