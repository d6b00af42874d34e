/*
 * Holds the dark new-item row colors and font, and lays out each cell of that row with the same
 * border insets as the headers.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public class DarkNewItemRowCustomizer : INewItemRowCustomizer {
		double borderThickness = 1;
		public Color BackgroundColor {get; set;}
		public Color BorderColor {get; set;}
		public ThemeFontAttributes Font {get; set;}
		public DarkNewItemRowCustomizer() {
            this.BackgroundColor = DarkColors.BackgroundColor;
            this.BorderColor = DarkColors.BorderColor;
            this.Font = DarkColors.Font;
		}
		public virtual void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			// Cells other than the last give up one unit of width for the separator, and the last
			// gives up two; height always drops by one.
			var separatorWidth = (!isLast) ? borderThickness : (2 * borderThickness);
			cell.Layout(new Rectangle(DarkFixedColumnSeparatorHelper.GetX(cellBounds.X, isRightFixedColumnBorder), cellBounds.Y, DarkFixedColumnSeparatorHelper.GetWidth(cellBounds.Width - separatorWidth, isLeftFixedColumnBorder, isRightFixedColumnBorder), cellBounds.Height - borderThickness));
		}
	}
}
