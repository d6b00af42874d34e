/*
 * Row event data whose Allow flag starts true, so a handler must set it false to refuse.
 */
namespace DevExpress.Mobile.DataGrid {
    public class RowAllowEventArgs : RowEventArgs {
        public bool Allow { get; set; }
        public RowAllowEventArgs(int rowHandle) : base(rowHandle) {
            Allow = true;
        }
    }
}
