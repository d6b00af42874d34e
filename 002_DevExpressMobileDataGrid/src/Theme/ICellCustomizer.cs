/*
 * Read-only theme values for data cells, and the operations on them: background, border and
 * selection colors, font, selection font color and padding. A method places a cell view within its
 * bounds, using edge and fixed-column flags. Three factories create checked, unchecked and
 * unassigned images.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface ICellCustomizer {
		Color BackgroundColor { get; }
		Color BorderColor { get; }
		Color SelectionColor { get; }
		ThemeFontAttributes Font { get; }
		Color SelectionFontColor { get; }
		Thickness Padding { get; }
		void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
		ImageSource CreateCheckedImageSource();
		ImageSource CreateUncheckedImageSource();
		ImageSource CreateUnassignedImageSource();
	}
}
