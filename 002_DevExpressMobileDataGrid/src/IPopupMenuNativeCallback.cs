/*
 * Native popup menu contract: Open, Close and an UpdateUI event carrying
 * MenuItemUpdateUIEventArgs.
 */
using System;

namespace DevExpress.Mobile.DataGrid {
	public interface IPopupMenuNativeCallback {
		event EventHandler<MenuItemUpdateUIEventArgs> UpdateUI;

		void Open();

		void Close();
	}
}
