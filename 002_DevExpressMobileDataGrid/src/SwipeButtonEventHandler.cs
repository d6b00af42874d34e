/*
 * Declares the sender-and-args handler type for swipe button events.
 */
namespace DevExpress.Mobile.DataGrid {
    public delegate void SwipeButtonEventHandler(object sender, SwipeButtonEventArgs e);
}
