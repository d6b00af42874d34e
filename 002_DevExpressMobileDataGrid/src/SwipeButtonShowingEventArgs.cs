/*
 * Data for the event raised before a swipe button is added; IsVisible starts true, and a handler
 * that sets it false keeps the button off the row.
 */
namespace DevExpress.Mobile.DataGrid {
    public class SwipeButtonShowingEventArgs : SwipeButtonEventArgs {
        public bool IsVisible { get; set; }
        public SwipeButtonShowingEventArgs(SwipeButtonInfo buttonInfo, int rowHandle, int sourceRowIndex) : base(buttonInfo, rowHandle, sourceRowIndex) {
            IsVisible = true;
        }
    }
}
