using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Commands;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Turns the gestures on the grid into its commands by what they hit: a tap selects a row,
	/// sorts by a header, collapses a group or opens the summary menu; a double tap edits a row; a
	/// long tap opens the menu of a row, header, group row or summary; a swipe shows a row's swipe
	/// buttons; a tap on the Apply/Cancel panel ends the editing. Drags and pinches go to the
	/// current state (row drag, column resize).
	/// </summary>
	public class GridGestureHandler : ControlGestureHandler<GridControl> {
		public GridGestureHandler(GridControl control) : base(control) {
		}
		protected override ControlGestureHandlerState<GridControl> CreateDefaultState() {
			return new DragRowGestureHandlerState(this);
		}
		public override bool HandleGesture(Gesture gesture, GestureData data) {
			switch(gesture) {
				case Gesture.SingleTap:
				case Gesture.DoubleTap:
				case Gesture.LongTap:
				case Gesture.SwipeLeft:
				case Gesture.SwipeRight:
					return HandleHitGesture(gesture, data);
			}
			return base.HandleGesture(gesture, data);
		}
		bool HandleHitGesture(Gesture gesture, GestureData data) {
			Control.ClosePopupMenu();
			GridHitInfo hitInfo = data == null ? null : HitInfoHelper.GetHitInfo(Control, data.AffectedView, data.Location);
			if(hitInfo == null)
				return false;
			if(hitInfo.GridElementType == GridElementType.SaveCancelButtonsPanel) {
				if(gesture != Gesture.SingleTap)
					return false;
				((SaveCancelEditingRowControl)hitInfo.RelativeView).TapInsideControl(hitInfo.Location);
				return true;
			}
			if(gesture == Gesture.SwipeLeft || gesture == Gesture.SwipeRight) {
				if(hitInfo.GridElementType != GridElementType.Row)
					return false;
				Control.ShowSwipeButtons(hitInfo.RowContainer as VirtualRowContainer, gesture == Gesture.SwipeLeft);
				return true;
			}
			GridCommandId commandId = GetCommandId(gesture, hitInfo.GridElementType);
			if(commandId.Equals(GridCommandId.None))
				return false;
			return ExecuteCommand(commandId, hitInfo);
		}
		static GridCommandId GetCommandId(Gesture gesture, GridElementType elementType) {
			switch(elementType) {
				case GridElementType.Row:
					if(gesture == Gesture.SingleTap)
						return GridCommandId.DataRowSelect;
					if(gesture == Gesture.DoubleTap)
						return GridCommandId.DataRowActivateInplaceEditor;
					return GridCommandId.DataRowShowPopupMenu;
				case GridElementType.Header:
					if(gesture == Gesture.SingleTap)
						return GridCommandId.ColumnToggleSort;
					if(gesture == Gesture.LongTap)
						return GridCommandId.ColumnShowPopupMenu;
					break;
				case GridElementType.GroupRow:
					if(gesture == Gesture.SingleTap)
						return GridCommandId.GroupRowToggleCollapsed;
					if(gesture == Gesture.LongTap)
						return GridCommandId.GroupRowShowPopupMenu;
					break;
				case GridElementType.TotalSummary:
					if(gesture != Gesture.DoubleTap)
						return GridCommandId.TotalSummaryShowPopupMenu;
					break;
			}
			return GridCommandId.None;
		}
		/// <summary>
		/// The hit's row and column become the grid's command row and column; the command runs only
		/// when its state is enabled.
		/// </summary>
		bool ExecuteCommand(GridCommandId commandId, GridHitInfo hitInfo) {
			Control.CommandRowIndex = hitInfo.RowHandle;
			Control.CommandColumn = hitInfo.CellInfo == null ? null : hitInfo.CellInfo.Column;
			GridCommand command = Control.CreateCommand(commandId);
			ICommandUIState state = command.CreateDefaultCommandUIState();
			command.UpdateUIState(state);
			if(!state.Enabled)
				return false;
			DefaultValueBasedCommandUIState<GridHitInfo> hitState = state as DefaultValueBasedCommandUIState<GridHitInfo>;
			if(hitState != null)
				hitState.Value = hitInfo;
			command.ForceExecute(state);
			return true;
		}
	}
}
