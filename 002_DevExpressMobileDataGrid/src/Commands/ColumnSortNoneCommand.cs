/*
 * Fixes the sort order at None and supplies its menu caption, so ColumnSortCommandBase clears the
 * command column's order and checks it while unsorted.
 */
using DevExpress.Data;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnSortNoneCommand : ColumnSortCommandBase {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnSortNone; } }
        protected override ColumnSortOrder SortOrder { get { return ColumnSortOrder.None; } }
        public ColumnSortNoneCommand(GridControl control) : base(control) { }
    }
}
