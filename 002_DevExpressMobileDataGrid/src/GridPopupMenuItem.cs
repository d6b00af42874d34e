/*
 * Popup menu item tagged with a grid command; it starts at GridCommandId.None.
 */
using DevExpress.Mobile.DataGrid.Commands;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid {
	class GridPopupMenuItem : PopupMenuItem {
		public GridCommandId CommandId { get; set; }
		public GridPopupMenuItem() { CommandId = GridCommandId.None; }
	}
}
