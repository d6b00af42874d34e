/*
 * Declares the sender-and-args handler type for popup menu events.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void PopupMenuEventHandler(object sender, PopupMenuEventArgs e);
}
