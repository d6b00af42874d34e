/*
 * Contract for a reader that can be told to cancel.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface ICancellableReader {
        void Cancel();
    }
}
