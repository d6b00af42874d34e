/*
 * Menu command that expands all groups; it is enabled and visible only while
 * ColumnGroupNoneCommand.HasGrouping reports grouping, and it is never checked.
 */
using DevExpress.Utils.Commands;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
	public class GroupsExpandAllCommand : GridColumnCommand {
		public override GridStringId MenuCaptionStringId {
			get {
				return GridStringId.MenuCmd_GroupsExpandAll;
			}
		}

		public GroupsExpandAllCommand(GridControl control)
            : base(control) {
		}

		protected internal override void ExecuteCore(ICommandUIState state) {
			Control.ExpandAllGroups();
		}

		protected override void UpdateUIStateCore(ICommandUIState state) {
			// Because Visible copies Enabled, the item is hidden outright, not just greyed out,
			// when the grid has no grouping.
			state.Enabled = ColumnGroupNoneCommand.HasGrouping(Control);
			state.Visible = state.Enabled;
			state.Checked = false;
		}
	}
}
