/*
 * Declares the sender-and-args handler type for popup menu item clicks.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void PopupMenuItemClickEventHandler(object sender, PopupMenuItemClickEventArgs e);
}
