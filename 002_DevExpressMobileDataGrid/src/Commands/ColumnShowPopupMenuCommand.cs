/*
 * Handles a column-header gesture by building a fresh popup menu of sort and grouping commands. It
 * adds the column chooser only when the grid enables it and shows the result as a header menu. The
 * hit info in the command state both locates the header and anchors the menu.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Commands {
    public class ColumnShowPopupMenuCommand : GridGestureCommand {
        public ColumnShowPopupMenuCommand(GridControl control) : base(control) { }
        protected internal override void ExecuteCore(DefaultValueBasedCommandUIState<GridHitInfo> state) {
            ShowColumnPopupMenu(state.Value);
        }
        void ShowColumnPopupMenu(GridHitInfo hitInfo) {
            var menu = Control.GetEmptyPopupMenu();
            Control.AddButtonItem(menu, GridCommandId.ColumnSortAscending);
            Control.AddButtonItem(menu, GridCommandId.ColumnSortDescending);
            Control.AddButtonItem(menu, GridCommandId.ColumnSortNone);
            Control.AddButtonItem(menu, GridCommandId.ColumnGroup);
            Control.AddButtonItem(menu, GridCommandId.ColumnGroupNone);
            if(Control.IsColumnChooserEnabled)
                Control.AddButtonItem(menu, GridCommandId.ShowColumnChooser);
            Control.ShowPopupMenu(hitInfo, GridPopupMenuType.Header, CalculateContextBounds(hitInfo));
        }
        /// <summary>
        /// Anchors the menu to a strip that takes the cell's X, Y and width and spans the whole
        /// control height. For example, a cell at X=120, Y=0, width 80 in a 600-high grid gives
        /// (120, 0, 80, 600).
        /// </summary>
        Rectangle CalculateContextBounds(GridHitInfo hitInfo) {
            return new Rectangle(hitInfo.CellInfo.RealCellPosition.X, hitInfo.CellInfo.RealCellPosition.Y, hitInfo.CellInfo.RealCellPosition.Width, Control.Height);
        }
        protected override void UpdateUIStateCore(ICommandUIState state) {
            state.Enabled = Control.IsColumnMenuEnabled;
            state.Visible = true;
            state.Checked = false;
        }
    }
}
