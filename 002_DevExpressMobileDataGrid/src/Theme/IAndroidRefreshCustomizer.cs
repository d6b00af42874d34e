/*
 * Supplies a single read-only color, BarColor, for refresh styling on Android.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IAndroidRefreshCustomizer {
		Color BarColor { get; }
	}
}
