/*
 * Load-more view theming: background, activity-indicator and border colors, a font, and a method
 * that places the view within its bounds.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface ILoadMoreViewCustomizer {
		Color BackgroundColor { get; }
		Color ActivityViewColor { get; }
		ThemeFontAttributes Font { get; }
		Color BorderColor { get; }
		void LocateViewInRow(View view, Rectangle cellBounds);
	}
}
