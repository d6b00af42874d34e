/*
 * Combines two hit tests: a point goes to the row virtualizer first, and only a group-row hit is
 * tested again against the header container so it carries column cell info.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    class ScrollHitTestAccessor : IHitTestAccess {
        readonly IHitTestAccess rowVirtualizer;
        readonly HeadersContainer headerContainer;
        public ScrollHitTestAccessor(IHitTestAccess rowVirtualizer, HeadersContainer headerContainer) {
            this.rowVirtualizer = rowVirtualizer;
            this.headerContainer = headerContainer;
        }
        public GridHitInfo HitTest(Point location) {
            var info = rowVirtualizer.HitTest(location);
            if(info == null || info.GridElementType != GridElementType.GroupRow)
                return info;
            // Keeps the row hit's X but moves to the header's top Y, so the same horizontal
            // position falls on a header cell; a miss there makes the whole hit null.
            var pointHeader = new Point(info.Location.X, headerContainer.Bounds.Y);
            var headerHit = ((IHitTestAccess)headerContainer).HitTest(pointHeader);
            if(headerHit == null)
                return null;
            return new GridHitInfo(info.RelativeView, info.Location, info.RowHandle, headerHit.CellInfo, info.RowContainer, info.GridElementType);
        }
    }
}
