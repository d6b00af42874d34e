/*
 * Responds to a header gesture by switching the command column's sort order through
 * ChangeSortOrder, and does nothing when the column and grid settings disallow sorting.
 */
using DevExpress.Data;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnToggleSortCommand : GridGestureCommand {
        public ColumnToggleSortCommand(GridControl control) : base(control) { }
        protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
            if(Column.CalculateActualAllowSort(Control.AllowSort))
                Column.ChangeSortOrder();
        }
    }
}
