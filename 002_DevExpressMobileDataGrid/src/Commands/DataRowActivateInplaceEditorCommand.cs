/*
 * Opens an in-place editor for the cell that a gesture hit, and skips the gesture while an editing
 * row is already open. The editor index comes from the CellData bound to the hit cell's view. The
 * command is enabled only for a grid that is not read-only and allows row editing.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
using System;
using System.Linq;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class DataRowActivateInplaceEditorCommand : GridGestureCommand {
        public DataRowActivateInplaceEditorCommand(GridControl control) : base(control) { }
        protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
            if(Control.IsEditingRowOpened)
                return;
            ActivateInplaceEditor(state.Value);
        }
        /// <summary>
        /// Returns false and opens nothing unless the hit is a row whose cell view is a CellView
        /// bound to CellData; ExecuteCore ignores the result.
        /// </summary>
        bool ActivateInplaceEditor(GridHitInfo hitInfo) {
            if(hitInfo.GridElementType == GridElementType.Row) {
                if(hitInfo.CellInfo.CellView as CellView == null) {
                    return false;
                }
                CellData cellData = (hitInfo.CellInfo.CellView as CellView).BindingContext as CellData;
                if(cellData != null) {
                    this.Control.OpenEditor(cellData.Index);
                    return true;
                }
            }
            return false;
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = !Control.IsReadOnly && Control.AllowEditRows;
            state.Visible = true;
            state.Checked = false;
        }
    }
}
