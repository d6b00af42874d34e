/*
 * Event data for a swipe button on a row, pairing the button's SwipeButtonInfo with the row handle
 * and source row index handed to SourceRowEventArgs.
 */
namespace DevExpress.Mobile.DataGrid {
    public class SwipeButtonEventArgs : SourceRowEventArgs {
        SwipeButtonInfo buttonInfo;
        protected SwipeButtonInfo ButtonInfo {
            set { buttonInfo = value; }
        }
        public SwipeButtonEventArgs(SwipeButtonInfo buttonInfo, int rowHandle, int sourceRowIndex)
            : base(rowHandle, sourceRowIndex) {
            ButtonInfo = buttonInfo;
        }
    }
}
