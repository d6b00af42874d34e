/*
 * Builds the popup menu for a gesture on a data row. A hit outside any cell view can offer only
 * the column chooser. A hit on a cell gets edit and delete items as the column and grid allow,
 * then sort, group, and expand or collapse items, shown with a column strip and a row strip as
 * context bounds.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
using Xamarin.Forms;
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class DataRowShowPopupMenuCommand : GridGestureCommand {
        public DataRowShowPopupMenuCommand(GridControl control) : base(control) { }

        protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
            ShowDataRowPopupMenu(state.Value);
        }
        bool CheckShowColumnChooserItemPossibility() {
            return Control.VisibleColumns.Count == 0 && Control.IsColumnChooserEnabled;
        }
        void ShowDataRowPopupMenu(GridHitInfo hitInfo) {
            var menu = Control.GetEmptyPopupMenu();
            // With no cell view, the menu appears only when the grid has no visible columns and
            // the chooser is enabled, and it is shown without context bounds; otherwise nothing
            // opens.
            if(hitInfo.CellInfo.CellView == null) {
                if(CheckShowColumnChooserItemPossibility()) {
                    Control.AddButtonItem(menu, GridCommandId.ShowColumnChooser);
                    Control.ShowPopupMenu(hitInfo, GridPopupMenuType.DataRow);
                }
                return;
            }
            var isColumnReadOnly = hitInfo.CellInfo.Column.ActualIsReadOnly;
            var isGridReadOnly = Control.IsReadOnly;
            // The edit item depends only on the column's read-only flag and the delete item only
            // on the grid's; DataRowEditCommand and DataRowDeleteCommand test these flags again in
            // their UI state.
            if(!isColumnReadOnly)
                Control.AddButtonItem(menu, GridCommandId.DataRowEdit);
            if(!isGridReadOnly)
                Control.AddButtonItem(menu, GridCommandId.DataRowDelete);
            Control.AddButtonItem(menu, GridCommandId.ColumnSortAscending);
            Control.AddButtonItem(menu, GridCommandId.ColumnSortDescending);
            Control.AddButtonItem(menu, GridCommandId.ColumnSortNone);
            Control.AddButtonItem(menu, GridCommandId.ColumnGroup);
            Control.AddButtonItem(menu, GridCommandId.ColumnGroupNone);
            Control.AddButtonItem(menu, GridCommandId.GroupsExpandAll);
            Control.AddButtonItem(menu, GridCommandId.GroupsCollapseAll);
            // For a cell at X=100 with width 80 and height 40, in a 360x640 grid whose cell top
            // projects to Y=200, the bounds are (100, 0, 80, 640) for the column and (0, 200, 360,
            // 40) for the row.
            var cellContextBounds = new Rectangle(hitInfo.CellInfo.RealCellPosition.X, 0, hitInfo.CellInfo.RealCellPosition.Width, Control.Height);
            // The row top is the Y of the point ProjectToView returns for (0, CellView.Y) against
            // Control.Adorner.
            var cellTopY = hitInfo.CellInfo.CellView.ProjectToView(new Point(0, hitInfo.CellInfo.CellView.Y), Control.Adorner).Y;
            var rowContextBounds = new Rectangle(0, cellTopY, Control.Width, hitInfo.CellInfo.RealCellPosition.Height);
            Control.ShowPopupMenu(hitInfo, GridPopupMenuType.DataRow, new Rectangle[] { cellContextBounds, rowContextBounds });
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = Control.IsRowCellMenuEnabled;
            state.Visible = true;
            state.Checked = false;
        }
    }
}
