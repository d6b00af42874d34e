/*
 * Declares the sender-and-args handler type for row editing events.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void RowEditingEventHandler(object sender, RowEditingEventArgs e);
}
