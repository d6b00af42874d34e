/*
 * Maps a point to GridHitInfo; the group-row command treats a null result as nothing hit.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IHitTestAccess {
        GridHitInfo HitTest(Point location);
    }
}
