/*
 * Layout whose child arrangement and invalidation overrides do nothing, leaving child placement to
 * other code.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class RowInternalContent: Layout<View> {
        protected override void LayoutChildren(double x, double y, double width, double height) {
        }
        protected override void InvalidateLayout() {
        }
        protected override void InvalidateMeasure() {
        }
    }
}
