/*
 * Row-editing event data that adds the editing action to the row handle and source index, stored
 * through a protected set-only property.
 */
namespace DevExpress.Mobile.DataGrid {
    public class RowEditingEventArgs : SourceRowEventArgs {
        EditingRowAction action;
        protected EditingRowAction Action { set { action = value; } }
        public RowEditingEventArgs(int rowHandle, int sourceRowIndex, EditingRowAction action) : base(rowHandle, sourceRowIndex) {
            Action = action;
        }
    }
}
