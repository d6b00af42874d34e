/*
 * Turns a tap on a data row into a selection of the command row and passes the tapped column's
 * field name, unless an editing row is open.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class DataRowSelectCommand : GridGestureCommand {
        public DataRowSelectCommand(GridControl control) : base(control) { }
        protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
            if(Control.IsEditingRowOpened)
                return;
            // Falls back to string.Empty when the hit info, its cell info or its column is null.
            var columnName = string.Empty;
            if(state.Value != null && state.Value.CellInfo != null && state.Value.CellInfo.Column != null) {
                columnName = state.Value.CellInfo.Column.FieldName;
            }
            Control.TapIntoRowToSelect(RowHandle, columnName);
        }
    }
}
