/*
 * Declares the sender-and-args handler type for row tap events.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void RowTapEventHandler(object sender, RowTapEventArgs e);
}
