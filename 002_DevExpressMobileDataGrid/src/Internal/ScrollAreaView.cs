/*
 * Layout whose arrange and invalidation overrides do nothing, so it never positions children.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class ScrollAreaView : Layout<View> {
		protected override void LayoutChildren(double x, double y, double width, double height) {
		}
		protected override void InvalidateLayout() {
		}
		protected override void InvalidateMeasure() {
		}
	}
}
