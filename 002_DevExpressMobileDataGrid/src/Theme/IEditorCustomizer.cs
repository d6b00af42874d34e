/*
 * Editor theme values: editor background and unfocused highlight colors, a cell font and a
 * form-editor font. A method positions an editor view inside the given cell bounds.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IEditorCustomizer {
		Color EditorBackgroundColor { get; }
		Color UnfocusedCellHighlighting { get; }
		ThemeFontAttributes Font { get; }
		ThemeFontAttributes FormEditorsFont { get; }
		void LocateCellViewInRow(View cell, Rectangle cellBounds,bool isFirst,bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
	}
}
