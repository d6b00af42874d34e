/*
 * Builds the swipe buttons of one grid row, lays them out and reports taps on them. The
 * constructor raises the owner grid's SwipeButtonShowing event once per button. It then adds each
 * button left visible to the row and registers it for tap gestures, with this object as the
 * delegate. LayoutButtons sizes the buttons to the area width and places them side by side,
 * starting from an x chosen by the subclass, and RemoveButtons unregisters and detaches them. Taps
 * arrive through GestureRecognized and are raised again as ButtonClick, with the tapped button as
 * the sender.
 */
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Theme;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Mobile.DataGrid {
    public abstract class SwipeButtonsStategy : IGestureRecognizerDelegate {
        /// <summary>
        /// Holds the sum of the Width values of the buttons that stayed visible; for example,
        /// visible widths of 100 and 80 give 180.
        /// </summary>
        public double MaxButtonsWidth;
        public event EventHandler ButtonClick;
        ObservableCollection<SwipeButton> swipeButtonControls;
        VirtualRowContainer containerRow;
        public SwipeButtonsStategy(GridControl owner, ObservableCollection<SwipeButtonInfo> buttonsInfo, VirtualRowContainer row) {
            // With a null row or owner nothing is created, and the button list stays null.
            if (row == null || owner == null)
                return;
            this.containerRow = row;
            this.swipeButtonControls = new ObservableCollection<SwipeButton>();
            this.MaxButtonsWidth = 0;
            foreach (var buttonInfo in buttonsInfo) {
                // Each button gets its own event args, so a handler's IsVisible choice applies
                // only to that button.
                SwipeButtonShowingEventArgs visibleEventargs = new SwipeButtonShowingEventArgs(buttonInfo, containerRow.RowHandle, owner.GetSourceRowIndex(containerRow.RowHandle));
                owner.RaiseSwipeButtonShowing(visibleEventargs);
                if (visibleEventargs.IsVisible) {
                    var btn = new SwipeButton(buttonInfo);
                    // The button is added both as a visual child of the row and to the row's
                    // SwipeButtons list.
                    row.Children.Add(btn);
                    row.SwipeButtons.Add(btn);
                    var gestureService = owner.GetService<IGestureRecognizerService>();
                    // Registration is skipped when the owner provides no gesture service.
                    if (gestureService != null)
                        gestureService.RegisterTop(btn, this, Gesture.Tap);
                    swipeButtonControls.Add(btn);
                    this.MaxButtonsWidth += buttonInfo.Width;
                }
            }
        }
        protected abstract double GetStartXPosition(double areaWidth, double rowWidth);
        public void LayoutButtons(double areaWidth, double areaHeight, double rowWidth) {
            // The subclass chooses the start x; the right-side strategy returns 0.
            var startX = GetStartXPosition(areaWidth, rowWidth);
            // Widths are computed across the whole area before positioning, and each button is
            // then placed using its resulting ActualWidth.
            ColumnsLayoutCalculator.CalculateColumnsWidth(swipeButtonControls, areaWidth);
            var currentX = startX;
            foreach (var btn in swipeButtonControls) {
                // Each button starts at y = 0 and is as tall as the area minus the theme cell
                // padding's vertical thickness. For example, with startX 0 and widths 100 and 80,
                // the buttons land at x = 0 and x = 100.
                ThemeManager.Theme.CellCustomizer.LocateCellViewInRow(btn, new Xamarin.Forms.Rectangle(currentX, (double)0, btn.ActualWidth, areaHeight - ThemeManager.Theme.CellCustomizer.Padding.VerticalThickness), false, true, false, false);
                currentX += btn.ActualWidth;
            }
        }
        public void RemoveButtons() {
            foreach (var button in swipeButtonControls) {
                // Uses the global gesture service, since the owner is not kept after construction.
                var gestureService = GlobalServices.Instance.GetService<IGestureRecognizerService>();
                if (gestureService != null)
                    gestureService.Unregister(button);
                containerRow.Children.Remove(button);
            }
            swipeButtonControls.Clear();
            // The list is now empty, so a repeated call does no work in the loop and never touches
            // the null row.
            containerRow = null;
        }
        bool IGestureRecognizerDelegate.GestureRecognized(Gesture gesture, GestureData data) {
            var button = data.AffectedView as SwipeButton;
            // Returns true, marking the gesture handled, only when the affected view is a swipe
            // button and ButtonClick has a listener; otherwise the gesture is left unhandled.
            if (button != null && ButtonClick != null) {
                ButtonClick(button, EventArgs.Empty);
                return true;
            }
            return false;
        }
    }
}
