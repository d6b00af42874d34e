/*
 * Declares the sender-and-args handler type for new-row initialization events.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
}
