/*
 * Menu command that opens the column chooser; it is always enabled and visible and never checked.
 */
using DevExpress.Utils.Commands;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Commands {
	public class ShowColumnChooserCommand : GridCommand {
		public override GridStringId MenuCaptionStringId {
			get {
				return GridStringId.MenuCmd_ShowColumnChooser;
			}
		}
		public ShowColumnChooserCommand(GridControl gridControl)
            : base(gridControl) {
		}

		/// <summary>
		/// Overrides ForceExecute directly rather than ExecuteCore, so execution goes straight to
		/// Control.ShowColumnChooser with no state check in this class.
		/// </summary>
		public override void ForceExecute(ICommandUIState state) {
			Control.ShowColumnChooser();
		}

		protected override void UpdateUIStateCore(ICommandUIState state) {
			state.Enabled = true;
			state.Visible = state.Enabled;
			state.Checked = false;
		}
	}
}
