/*
 * Public grid popup menu view type; it adds nothing to PopupMenuView.
 */
using DevExpress.Mobile.DataGrid.Commands;

namespace DevExpress.Mobile.DataGrid {
	public class GridPopupMenuView : PopupMenuView {
	}
}
