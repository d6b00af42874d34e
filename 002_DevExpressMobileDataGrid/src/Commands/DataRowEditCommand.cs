/*
 * Opens the editor at the command row and the command column's field. The command is enabled and
 * visible only when the grid and the column are editable and row editing is allowed.
 */
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class DataRowEditCommand : GridColumnCommand {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_DataRowEdit; } }
        public DataRowEditCommand(GridControl control) : base(control) { }
        /// <summary>
        /// ForceExecute has already checked that the command column exists and belongs to the grid
        /// before this runs.
        /// </summary>
        protected internal override void ExecuteCore(ICommandUIState state) {
            Control.OpenEditor(new CellIndex(Control.CommandRowIndex, Control.CommandColumn.FieldName, -1));
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = !Control.IsReadOnly && Control.AllowEditRows && Column != null && !Column.IsReadOnly;
            state.Visible = state.Enabled;
            state.Checked = false;
        }
    }
}
