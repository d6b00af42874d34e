/*
 * Declares the sender-and-args handler type for general row events.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void RowEventHandler(object sender, RowEventArgs e);
}
