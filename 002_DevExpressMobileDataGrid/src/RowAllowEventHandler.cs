/*
 * Declares the sender-and-args handler type for row permission events.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);
}
