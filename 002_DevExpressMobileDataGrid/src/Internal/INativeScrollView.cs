/*
 * Native scroll view that scrolls to an offset, optionally animated.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface INativeScrollView {
        void ScrollTo(Point offset, bool animated);
	}
}
