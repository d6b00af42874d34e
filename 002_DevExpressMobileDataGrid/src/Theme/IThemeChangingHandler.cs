/*
 * Single parameterless callback, OnThemeChanged, for objects that react to a theme change.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IThemeChangingHandler {
		void OnThemeChanged();
	}
}
