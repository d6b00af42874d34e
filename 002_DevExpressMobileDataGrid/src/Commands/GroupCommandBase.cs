/*
 * Sets the command column's grouped flag to a value fixed by each subclass. The command is enabled
 * and visible only when the column's settings, the grid's group and sort permissions, and
 * CanGroupByColumn all allow grouping.
 */
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class GroupCommandBase : GridColumnCommand {
        protected abstract bool IsGrouped { get; }
        protected GroupCommandBase(GridControl control) : base(control) { }
        protected internal override void ExecuteCore(ICommandUIState state) {
            Column.IsGrouped = IsGrouped;
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = Column.CalculateActualAllowGroup(Control.AllowGroup, Control.AllowSort) && Control.CanGroupByColumn(Column);
            state.Visible = state.Enabled;
            state.Checked = IsColumnValid && Column.IsGrouped == IsGrouped;
        }
    }
}
