/*
 * Adds a menu item with the given id in group 0 and order 0, marking it checkable only when asked.
 */
using System;
using Android.Views;

namespace DevExpress.Mobile.DataGrid.Android {
	internal static class IMenuExtensions {
		public static IMenuItem Add(this IMenu menu, string title, int itemId, bool isCheckable) {
			IMenuItem res = menu.Add(0, itemId, 0, new Java.Lang.String(title));
			if(isCheckable)
				res.SetCheckable(true);
			return res;
		}
	}
}
