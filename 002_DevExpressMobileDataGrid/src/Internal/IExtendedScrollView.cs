/*
 * Scroll view contract: register a native counterpart and set the scroll offset.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IExtendedScrollView {
        void RegisterNativeScrollView(INativeScrollView nativeScrollView);
		void SetOffset(Point offset);
	}
}
