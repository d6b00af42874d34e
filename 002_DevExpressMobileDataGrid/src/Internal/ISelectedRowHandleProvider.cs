/*
 * Exposes the handle of the currently selected row.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	public interface ISelectedRowHandleProvider {
		int SelectedRowHandle { get; }
	}
}
