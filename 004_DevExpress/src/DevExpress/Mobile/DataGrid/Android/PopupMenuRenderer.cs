/*
 * Shows a grid's popup menu as a native Android PopupMenu styled by the current grid theme. Open
 * rebuilds the menu from the element's items, raising UpdateUI for each one so handlers can set
 * its state. Clicks map back to items, and a dismissal closes the element. The element gets this
 * renderer as its native callback on attach and loses it when replaced.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.PopupMenuView), typeof(global::DevExpress.Mobile.DataGrid.Android.PopupMenuRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class PopupMenuRenderer : VisualElementRenderer<PopupMenuView>, IPopupMenuNativeCallback {
		PopupMenu popupMenu;
		const int android_theme = 0;
		/// <summary>
		/// android_theme indexes the single entry of each array; a theme name missing from the
		/// table makes the lookup throw.
		/// </summary>
		static readonly Dictionary<string, int[]> themedResources = new Dictionary<string, int[]>() {
			{"Default" ,new int[] { Resource.Style.GridThemeLight }},
			{"Dark", new int[] { Resource.Style.GridThemeDark }},
			{"Light", new int[] { Resource.Style.GridThemeLight }}
		};
		public event EventHandler<MenuItemUpdateUIEventArgs> UpdateUI;
		void IPopupMenuNativeCallback.Open() {
			((IPopupMenuNativeCallback)this).Close();
			int resId = themedResources[Theme.ThemeManager.ThemeName][android_theme];
			if (resId == -1) {
				popupMenu = new PopupMenu(Context, this);
			} else {
				var themeWrapper = new global::Android.Views.ContextThemeWrapper(Context, resId);
				popupMenu = new PopupMenu(themeWrapper, this);
			}
			IMenu menu = popupMenu.Menu;
			int itemsCount = Element.Items.Count;
			for(int i = 0; i < itemsCount; i++) {
				PopupMenuItem item = Element.Items[i];
				// Item ids are the item indices, which OnMenuItemClick uses to find the clicked
				// item, so Items must keep their order while the menu is open.
				IMenuItem nativeItem = menu.Add(item.Caption, i, item.IsCheckable);
				UpdateItemUIState(item, nativeItem);
			}
			popupMenu.MenuItemClick += OnMenuItemClick;
			popupMenu.DismissEvent += OnDismissEvent;
			popupMenu.Show();
		}
		void RaiseUpdateUIState(PopupMenuItem item, DevExpress.Utils.Commands.ICommandUIState state) {
			if (UpdateUI != null) {
				var e = new MenuItemUpdateUIEventArgs();
				e.Item = item;
				e.State = state;
				UpdateUI(this, e);
			}
		}
		void UpdateItemUIState(PopupMenuItem item, IMenuItem nativeItem) {
			RaiseUpdateUIState(item, new MenuItemCommandUIState(nativeItem));
		}
		void IPopupMenuNativeCallback.Close() {
			if (popupMenu != null) {
				// Handlers are removed before Dismiss, so this dismissal does not call back into
				// the element's Close.
				this.popupMenu.MenuItemClick -= OnMenuItemClick;
				popupMenu.DismissEvent -= OnDismissEvent;
				this.popupMenu.Dismiss();
				this.popupMenu = null;
			}
		}
		void OnMenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e) {
			Element.OnMenuItemClick(Element.Items[e.Item.ItemId]);
		}
		void OnDismissEvent(object sender, PopupMenu.DismissEventArgs e) {
			if(Element != null)
				Element.Close();
		}
		protected override void OnElementChanged(ElementChangedEventArgs<PopupMenuView> e) {
			PopupMenuView oldElement = e.OldElement;
			if (oldElement != null) {
				// Closes the old element's menu and clears its callback before the base switches
				// elements.
				oldElement.Close();
				oldElement.RegisterNativeCallback(null);
			}
			PopupMenuView newElement = e.NewElement;
			if (newElement != null) {
				newElement.RegisterNativeCallback(this);
			}
			base.OnElementChanged(e);
		}
	}
}
