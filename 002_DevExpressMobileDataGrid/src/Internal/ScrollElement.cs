/*
 * Abstract base that pairs a view and its size, both supplied by subclasses, with an alignment
 * fixed at construction and a settable vertical position.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public abstract class ScrollElement {
        public abstract View View { get; }
        public abstract Size Bounds { get; }
        readonly LayoutAlignment alignment;
        public virtual LayoutAlignment Alignment { get { return alignment; } }
        public double LocationY { get; set; }
        public ScrollElement(LayoutAlignment alignment) {
            this.alignment = alignment;
        }
    }
}
