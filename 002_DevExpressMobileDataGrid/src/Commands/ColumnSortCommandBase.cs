/*
 * Applies one sort order, fixed by each subclass, to the grid's command column. The command is
 * checked when the column already has that order and hidden wherever the column may not be sorted.
 */
using DevExpress.Data;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class ColumnSortCommandBase : GridColumnCommand {
        protected abstract ColumnSortOrder SortOrder { get; }
        protected ColumnSortCommandBase(GridControl control)
            : base(control) {
        }
        protected internal override void ExecuteCore(ICommandUIState state) {
            Column.SortOrder = SortOrder;
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            // Visible mirrors Enabled, so a sort that is not allowed is hidden rather than greyed
            // out.
            state.Enabled = IsColumnValid && Column.CalculateActualAllowSort(Control.AllowSort);
            state.Visible = state.Enabled;
            state.Checked = IsColumnValid && Column.SortOrder == SortOrder;
        }
    }
}
