/*
 * Base for commands triggered by gestures. Their state carries the gesture's GridHitInfo, while
 * the target row and column come from the control's command row and column. Unlike
 * GridColumnCommand, execution runs without any column check.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
    public abstract class GridGestureCommand : GridCommand {
        protected int RowHandle { get { return Control.CommandRowIndex; } }
        protected GridColumn Column { get { return Control.CommandColumn; } }
        public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_None; } }
        protected GridGestureCommand(GridControl control) : base(control) { }
        public override void ForceExecute(ICommandUIState state) {
            CheckExecutedAtUIThread();
            NotifyBeginCommandExecution(state);
            try {
                // A state of any other type throws InvalidCastException here, and the finally
                // block still sends the end notification.
                ExecuteCore((DefaultValueBasedCommandUIState<GridHitInfo>)state);
            } finally {
                NotifyEndCommandExecution(state);
            }
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = true;
            state.Visible = true;
            state.Checked = false;
        }
        public override ICommandUIState CreateDefaultCommandUIState() {
            return new DefaultValueBasedCommandUIState<GridHitInfo>();
        }
        protected internal abstract void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state);
    }
}
