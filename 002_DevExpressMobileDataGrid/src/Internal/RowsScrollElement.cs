/*
 * Exposes the rows layout as a scroll element's view and reports the layout's content size as its
 * bounds, so the scrolled extent follows the rows.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowsScrollElement: ScrollElement {
        readonly RowsLayout rowsLayout;
        public override View View {
            get {
                return rowsLayout;
            }
        }
        public override Size Bounds {
            get {
                return ((IRowsLayout)rowsLayout).ContentSize;
            }
        }
        public RowsScrollElement(RowsLayout rowsLayout, LayoutAlignment alignment) : base(alignment) {
            this.rowsLayout = rowsLayout;
        }
    }
}
