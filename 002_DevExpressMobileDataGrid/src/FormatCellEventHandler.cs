/*
 * Handler signature for cell formatting, which receives the CellView itself.
 */
namespace DevExpress.Mobile.DataGrid {
	public delegate void FormatCellEventHandler(CellView e);
}
