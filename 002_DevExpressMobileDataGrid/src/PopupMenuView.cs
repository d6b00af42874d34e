/*
 * Holds a popup menu's items and forwards its lifetime to a platform-side
 * IPopupMenuNativeCallback. Show and Close are passed on to the registered callback, and the
 * callback's UpdateUI events are raised again with this view as the sender. Item clicks reported
 * back through OnMenuItemClick raise MenuItemClick before the item runs its own click handling.
 * Show does nothing until RegisterNativeCallback has been given a non-null callback.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
    public class PopupMenuView : View {
        readonly List<PopupMenuItem> items = new List<PopupMenuItem>();
        IPopupMenuNativeCallback nativeCallback;
        /// <summary>
        /// Returns the live list, so callers can change it directly as well as through AddItem and
        /// ClearItems.
        /// </summary>
        public List<PopupMenuItem> Items { get { return items; } }
        public event EventHandler Closed;
        protected virtual void RaiseClosed() {
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
        public event EventHandler<MenuItemUpdateUIEventArgs> UpdateUI;
        public event PopupMenuItemClickEventHandler MenuItemClick;
        protected virtual void RaiseMenuItemClick(PopupMenuItem item) {
            if (MenuItemClick != null)
                MenuItemClick(this, new PopupMenuItemClickEventArgs(item));
        }
        public PopupMenuItem AddItem(PopupMenuItem item) {
            items.Add(item);
            return item;
        }
        public void ClearItems() {
            items.Clear();
        }
        public void Show() {
            if (nativeCallback != null)
                nativeCallback.Open();
        }
        /// <summary>
        /// Closed is raised even when no native callback is registered.
        /// </summary>
        public void Close() {
            if (nativeCallback != null)
                nativeCallback.Close();
            RaiseClosed();
        }
        /// <summary>
        /// MenuItemClick handlers on the menu run before the item's Click event and Command.
        /// </summary>
        public void OnMenuItemClick(PopupMenuItem item) {
            RaiseMenuItemClick(item);
            item.OnClick();
        }
        /// <summary>
        /// Passing null clears the stored callback, after which Show and Close no longer reach
        /// native code.
        /// </summary>
        public void RegisterNativeCallback(IPopupMenuNativeCallback callback) {
            nativeCallback = callback;
            if (nativeCallback != null) {
                nativeCallback.UpdateUI += OnUpdateUI;
            }
        }
        void OnUpdateUI(object sender, MenuItemUpdateUIEventArgs e) {
            RaiseUpdateUI(e);
        }
        void RaiseUpdateUI(MenuItemUpdateUIEventArgs e) {
            if (UpdateUI != null)
                UpdateUI(this, e);
        }
    }
}
