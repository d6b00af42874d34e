using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A pinch that began over a column scales that column's width (not below its MinWidth);
	/// when the pinch ends the handler goes back to its default state.
	/// </summary>
	public class ResizeColumnGestureHandlerState : ControlGestureHandlerState<GridControl> {
		GridColumn column;
		public ResizeColumnGestureHandlerState(GridGestureHandler handler) : base(handler) {
		}
		public override bool OnScale(ScaleGestureData data) {
			if(data.State == GestureState.Began) {
				GridHitInfo hitInfo = HitInfoHelper.GetHitInfo(Control, data.AffectedView, data.Location);
				column = hitInfo == null || hitInfo.CellInfo == null ? null : hitInfo.CellInfo.Column;
			}
			if(column != null && data.Scale > 0)
				column.Width = System.Math.Max(column.MinWidth, column.Width * data.Scale);
			if(data.State == GestureState.Ended)
				Handler.SwitchToDefaultState();
			return column != null;
		}
	}
}
