/*
 * Header theming: background and border colors and a font. A method places a header view in its
 * bounds, using edge and fixed-column flags. Factories create down-arrow and up-arrow images.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IHeaderCustomizer {
		Color BackgroundColor { get; }
		Color BorderColor { get; }
		ThemeFontAttributes Font { get; }
		void LocateHeaderViewInPanel(View header, Rectangle headerBounds, bool isFirst, bool isLast , bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
		ImageSource CreateArrowDownImageSource();
		ImageSource CreateArrowUpImageSource();
	}
}
