/*
 * Theme values for the new-item row: background and border colors, a font, and a cell-placement
 * method that takes edge and fixed-column flags.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface INewItemRowCustomizer {
		Color BackgroundColor { get; }
		Color BorderColor { get; }
		ThemeFontAttributes Font { get; }
		void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
	}
}
