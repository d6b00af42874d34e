/*
 * Adapts a native menu item to a command UI state, so command logic can set whether it is enabled,
 * visible and checked. Checked is read and written only for checkable items, and EditValue is
 * ignored.
 */
using DevExpress.Utils.Commands;
using Android.Views;

namespace DevExpress.Mobile.DataGrid.Android {
	class MenuItemCommandUIState : ICommandUIState {
		readonly IMenuItem item;
		public bool Checked {
			get { return item.IsCheckable && item.IsChecked; }
			set { if(item.IsCheckable)item.SetChecked(value); }
		}
		public object EditValue {
			get { return null; }
			set { }
		}
		public bool Enabled {
			get { return item.IsEnabled; }
			set { item.SetEnabled(value); }
		}
		public bool Visible {
			get { return item.IsVisible; }
			set { item.SetVisible(value); }
		}
		public MenuItemCommandUIState(IMenuItem item) {
			this.item = item;
		}
	}
}
