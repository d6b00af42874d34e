/*
 * Deletes the grid's command row when executed. The command is enabled and visible only when the
 * grid is not read-only and allows deletion.
 */
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class DataRowDeleteCommand : GridColumnCommand {
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_DataRowDelete; } }
        public DataRowDeleteCommand(GridControl control) : base(control) { }
        /// <summary>
        /// Inherits the column check in ForceExecute, so nothing is deleted unless the command
        /// column is also valid.
        /// </summary>
        protected internal override void ExecuteCore(ICommandUIState state) {
            Control.DeleteRow(Control.CommandRowIndex);
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = !Control.IsReadOnly && Control.AllowDeleteRows;
            state.Visible = state.Enabled;
            state.Checked = false;
        }
    }
}
