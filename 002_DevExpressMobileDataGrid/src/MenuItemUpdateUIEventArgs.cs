/*
 * Event data pairing a popup menu item with its command UI state for updating.
 */
using System;
using DevExpress.Mobile.DataGrid.Commands;
using DevExpress.Utils.Commands;

namespace DevExpress.Mobile.DataGrid {
	public class MenuItemUpdateUIEventArgs : EventArgs {
		public ICommandUIState State { get; set; }
		public PopupMenuItem Item { get; set; }
	}
}
