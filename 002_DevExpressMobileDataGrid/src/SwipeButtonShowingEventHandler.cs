/*
 * Declares the sender-and-args handler type for swipe-button-showing events.
 */
namespace DevExpress.Mobile.DataGrid {
    public delegate void SwipeButtonShowingEventHandler(object sender, SwipeButtonShowingEventArgs e);
}
