/*
 * Gesture state for dragging a row sideways. A horizontal drag is forwarded to
 * GridControl.DragRow, and a pinch that begins hands control to the column-resize state when
 * resizing is allowed.
 */
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Internal {

	public class DragRowGestureHandlerState : ControlGestureHandlerState<GridControl> {
		public DragRowGestureHandlerState(GridGestureHandler handler)
			: base(handler) {
		}
		public override bool OnScale(ScaleGestureData data) {
			if (data.State == GestureState.Began && this.Control.AllowResizeColumns) {
				Handler.SwitchState(new ResizeColumnGestureHandlerState((GridGestureHandler)Handler));
				// The new state receives the same Began event, so the pinch that caused the switch
				// is not lost.
				return Handler.State.OnScale(data);
			}
			return false;
		}
		public override bool OnHorisontalDrag(DragGestureData data) {
			int selectedRowHandle = 0;
			bool isMovable = true;
			// Only the Began event runs a hit test; later events pass row handle 0 and isMovable
			// true to DragRow.
			if (data.State == GestureState.Began) {
				IHitTestAccess hitAccess = this.Control.FindHitTestAccessor(data.AffectedView);
				if (hitAccess == null)
					return false;
				var hitRes = hitAccess.HitTest(data.Location);
				if (hitRes == null) return false;
				selectedRowHandle = hitRes.RowHandle;
				// A hit on a cell in a fixed column makes the drag non-movable; a hit with no cell
				// or column counts as movable.
				if (hitRes.CellInfo != null && hitRes.CellInfo.Column != null)
					isMovable = hitRes.CellInfo.Column.FixedStyle == FixedStyle.None;
				else
					isMovable = true;
			}
			Control.DragRow(selectedRowHandle, data.Distanse, data.State, isMovable);
			// DragRow sees the Ended event before the handler returns to its default state.
			if (data.State == GestureState.Ended) {
				Handler.SwitchToDefaultState();
			}
			return true;
		}
	}
}
