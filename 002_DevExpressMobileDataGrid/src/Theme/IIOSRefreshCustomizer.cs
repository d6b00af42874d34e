/*
 * Supplies a single read-only color, RefreshColor, for refresh styling on iOS.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IIOSRefreshCustomizer {
		Color RefreshColor { get; }
	}
}
