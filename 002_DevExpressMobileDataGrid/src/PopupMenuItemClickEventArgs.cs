/*
 * Event data that wraps the clicked popup menu item, which is fixed when the object is
 * constructed.
 */
using System;

namespace DevExpress.Mobile.DataGrid {
    public class PopupMenuItemClickEventArgs : EventArgs {
        readonly PopupMenuItem item;
        public PopupMenuItem Item {
            get { return item; }
        }
        public PopupMenuItemClickEventArgs(PopupMenuItem item) {
            this.item = item;
        }
        
    }
}
