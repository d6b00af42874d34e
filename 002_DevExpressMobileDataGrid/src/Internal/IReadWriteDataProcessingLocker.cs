/*
 * Lets callers cancel the readers of processed data.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IReadWriteDataProcessingLocker {
        void CancelReaders();
    }
}
