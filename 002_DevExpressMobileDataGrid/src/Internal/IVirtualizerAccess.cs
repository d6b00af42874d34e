/*
 * Hooks for reusing a virtualized element: dispose for reuse, awaken, and layout and child
 * updates.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IVirtualizerAccess {
        bool IsDisposed { set; }
        void DisposeForReuse();
        void AwakeForReuse();
        void UpdateLayout();
        void UpdateAllChild();
    }
}
