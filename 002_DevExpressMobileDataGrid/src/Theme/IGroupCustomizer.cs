/*
 * Group row theming: background, font and padding, a method that places a view within its bounds,
 * and a factory for a right-arrow image.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IGroupCustomizer {
		Color BackgroundColor { get; }
		ThemeFontAttributes Font { get; }
		Thickness Padding { get; }
		void LocateViewInRow(View cell, Rectangle cellBounds);
		ImageSource CreateArrowRightImageSource();
	}
}
