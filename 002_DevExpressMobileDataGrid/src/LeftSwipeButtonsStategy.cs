/*
 * Swipe strategy whose button area starts at rowWidth minus areaWidth, so its far edge meets
 * rowWidth: a 400-wide row with a 120-wide area starts at 280.
 */
using System.Collections.ObjectModel;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	public class LeftSwipeButtonsStategy : SwipeButtonsStategy {
		public LeftSwipeButtonsStategy(GridControl owner, ObservableCollection<SwipeButtonInfo> buttonsInfo, VirtualRowContainer row) : base(owner, buttonsInfo, row) { }
		protected override double GetStartXPosition(double areaWidth, double rowWidth) {
			return rowWidth - areaWidth;
		}
	}
}
