/*
 * Two grid menu commands built on GroupCommandBase. The first reports IsGrouped as true and fills
 * its caption with the current column's caption. The second ungroups every column of the grid, and
 * it stays visible and enabled only while at least one column is grouped.
 */
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
namespace DevExpress.Mobile.DataGrid.Commands {
	public class ColumnGroupCommand : GroupCommandBase {
		public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroup; } }
		public override string MenuCaption { get { return GetColumnText(base.MenuCaption); } }
		protected override bool IsGrouped { get { return true; } }
		public ColumnGroupCommand(GridControl control) : base(control) { }
		private string GetColumnText(string formatString) {
			// The localized caption is a format string whose placeholder receives the column's
			// ActualCaption. With no column the placeholder gets an empty string, so the caption
			// is still formatted.
			return string.Format(formatString, Column == null ? string.Empty : Column.ActualCaption);
		}
	}
	public class ColumnGroupNoneCommand : GroupCommandBase {
		public override GridStringId MenuCaptionStringId { get { return GridStringId.MenuCmd_ColumnGroupNone; } }
		protected override bool IsGrouped { get { return false; } }
		public ColumnGroupNoneCommand(GridControl control) : base(control) { }
		protected internal override void ExecuteCore(ICommandUIState state) {
			foreach(GridColumn column in Control.Columns) {
				column.IsGrouped = false;
			}
		}
		protected override void UpdateUIStateCore(ICommandUIState state) {
			base.UpdateUIStateCore(state);
			if(state.Enabled) {
				// This only narrows the base result. A command the base disabled stays disabled,
				// and an enabled one is hidden and disabled when no column is grouped.
				state.Enabled = state.Visible = HasGrouping(Control);
			}
		}
		/// <summary>
		/// Stops at the first grouped column. An empty Columns collection yields false.
		/// </summary>
		internal static bool HasGrouping(GridControl control) {
			foreach(GridColumn column in control.Columns)
				if(column.IsGrouped)
					return true;
			return false;
		}
	}
}
