/*
 * Row event data that adds a source row index, kept in a private field written only through a
 * protected setter.
 */
namespace DevExpress.Mobile.DataGrid {
    public class SourceRowEventArgs : RowEventArgs {
        int sourceRowIndex;
        protected int SourceRowIndex {
            set { sourceRowIndex = value; }
        }
        public SourceRowEventArgs(int rowHandle, int sourceRowIndex) : base(rowHandle) {
            SourceRowIndex = sourceRowIndex;
        }
    }
}
