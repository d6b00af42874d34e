/*
 * Base event data carrying a row handle, which derived classes may reassign through the protected
 * setter.
 */
using System;

namespace DevExpress.Mobile.DataGrid {
    public class RowEventArgs : EventArgs {
        public int RowHandle { get; protected set; }
        public RowEventArgs(int rowHandle) {
            RowHandle = rowHandle;
        }
    }
}
