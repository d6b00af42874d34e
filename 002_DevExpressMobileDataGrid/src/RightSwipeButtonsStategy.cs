/*
 * Swipe-button strategy that places the first button at x = 0 and leaves sizing and stacking to
 * the base class.
 */
using DevExpress.Mobile.DataGrid.Internal;
using System.Collections.ObjectModel;

namespace DevExpress.Mobile.DataGrid {
    public class RightSwipeButtonsStategy : SwipeButtonsStategy {
        public RightSwipeButtonsStategy(GridControl owner, ObservableCollection<SwipeButtonInfo> buttonsInfo, VirtualRowContainer row) : base(owner, buttonsInfo, row) {
        }
        /// <summary>
        /// Ignores both widths, so LayoutButtons stacks the buttons rightward from the left edge.
        /// </summary>
        protected override double GetStartXPosition(double areaWidth, double rowWidth) {
            return 0d;
        }
    }
}
