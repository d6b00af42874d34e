using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Commands {
	/// <summary>
	/// The menu's Close item: picking any item closes the menu, so this one does nothing more.
	/// </summary>
	public class CloseMenuCommand : GridCommand {
		public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_CloseMenu; } }
		public CloseMenuCommand(GridControl control) : base(control) { }
		public override void ForceExecute(ICommandUIState state) {
		}
		protected override void UpdateUIStateCore(ICommandUIState state) {
			state.Enabled = true;
			state.Visible = true;
			state.Checked = false;
		}
	}
}
