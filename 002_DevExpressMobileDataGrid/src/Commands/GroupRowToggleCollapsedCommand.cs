/*
 * Toggles the collapsed state of the group row behind a gesture, guarded by
 * Control.AllowGroupCollapse both on execution and when the UI state is computed.
 */
using DevExpress.Utils.Commands;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid.Commands {
	public class GroupRowToggleCollapsedCommand : GridGestureCommand {
		public GroupRowToggleCollapsedCommand(GridControl control)
			: base(control) {
		}

		protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
			if(Control.AllowGroupCollapse)
				Control.ToggleGroupRowCollapsed(RowHandle);
		}

		protected override void UpdateUIStateCore(ICommandUIState state) {
			// The base state is computed first. The AllowGroupCollapse check can only turn an
			// enabled command off, never enable a disabled one.
			base.UpdateUIStateCore(state);
			if(!state.Enabled)
				return;
			state.Enabled = Control.AllowGroupCollapse;
		}
	}
}
