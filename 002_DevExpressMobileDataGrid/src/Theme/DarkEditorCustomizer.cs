/*
 * Provides dark-theme editor colors and fonts, and places editor views in a row so that a one-unit
 * border stays free on the right and bottom.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public class DarkEditorCustomizer : IEditorCustomizer {
		double borderThickness = 1;
		public Color EditorBackgroundColor {get;set;}
        public Color UnfocusedCellHighlighting { get; set; }
        public ThemeFontAttributes Font {get;set;}
		public ThemeFontAttributes FormEditorsFont {get;set;}
		public DarkEditorCustomizer() {
			EditorBackgroundColor = DarkColors.BackgroundColor;
			FormEditorsFont = DarkColors.Font;
            UnfocusedCellHighlighting = Color.FromRgb(73, 73, 73);
            Font = DarkColors.Font;
		}
		public virtual void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			// Unlike the cell layout, this subtracts the border width even for the last column.
			// Example: W=80, H=30 with no fixed-column edge gives 79 by 29.
			cell.Layout(new Rectangle(DarkFixedColumnSeparatorHelper.GetX(cellBounds.X, isRightFixedColumnBorder), cellBounds.Y, DarkFixedColumnSeparatorHelper.GetWidth(cellBounds.Width - borderThickness, isLeftFixedColumnBorder, isRightFixedColumnBorder), cellBounds.Height - borderThickness));
		}
	}
}
