/*
 * Carries the data for a grid popup-menu event: the menu view and row handle can be read, while
 * the menu type and column are only written, through private setters, into private fields.
 */
using System;

namespace DevExpress.Mobile.DataGrid {
    public class PopupMenuEventArgs : EventArgs {
        GridPopupMenuType menuType;
        GridColumn column;
        public GridPopupMenuView Menu { get; private set; }
        GridPopupMenuType MenuType {
            set { menuType = value; }
        }
        public int RowHandle { get; private set; }
        GridColumn Column {
            set { column = value; }
        }
        public PopupMenuEventArgs(GridPopupMenuView menu, GridPopupMenuType menuType, int rowHandle, GridColumn column) {
            this.Menu = menu;
            this.MenuType = menuType;
            this.RowHandle = rowHandle;
            this.Column = column;
        }
    }
}
