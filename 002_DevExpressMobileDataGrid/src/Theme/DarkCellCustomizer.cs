/*
 * Provides the dark theme's cell appearance: colors, padding, font, selection and highlight. It
 * also positions each cell view inside its row so that a one-unit border stays visible on the
 * right and bottom. Check images for the checked, unchecked and unassigned states are fetched
 * through ThemeManager by dark image names.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public class DarkCellCustomizer : ICellCustomizer {
		double borderThickness = 1;
        Color highlightColor;
		public Color BackgroundColor {get;set;}
		public Color BorderColor {get;set;}
		public Color SelectionColor {get;set;}
		public Color SelectionFontColor {get;set;}
        public Color HighlightColor {set{ highlightColor = value;}}
		public Thickness Padding {get; set;}
		public ThemeFontAttributes Font {get;set;}
		public DarkCellCustomizer() {
            this.BackgroundColor = DarkColors.BackgroundColor;
            this.BorderColor = DarkColors.BorderColor;
            this.Padding = DarkColors.PanelPadding;
            this.Font = DarkColors.Font;
            this.SelectionColor = DarkColors.SelectionColor;
            this.SelectionFontColor = Color.White;
            this.HighlightColor = DarkColors.HighlightColor;
		}
		/// <summary>
		/// Width loses one border unit unless the cell is last, and height always loses one;
		/// fixed-column edges then shift or narrow the rectangle. Example: X=10, W=100, H=40, not
		/// last, right fixed border gives X=11, W=98, H=39.
		/// </summary>
		public virtual void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			var separatorWidth = (!isLast) ? borderThickness : 0;
			cell.Layout(new Rectangle(DarkFixedColumnSeparatorHelper.GetX(cellBounds.X, isRightFixedColumnBorder), cellBounds.Y, DarkFixedColumnSeparatorHelper.GetWidth(cellBounds.Width - separatorWidth, isLeftFixedColumnBorder, isRightFixedColumnBorder), cellBounds.Height - borderThickness));
		}
		public ImageSource CreateCheckedImageSource() {
            return ThemeManager.AcquirePlatformImageSource("DarkCheckedImage");
        }
        public ImageSource CreateUncheckedImageSource() {
			return ThemeManager.AcquirePlatformImageSource("DarkUncheckedImage");
		}
        public ImageSource CreateUnassignedImageSource() {
			return ThemeManager.AcquirePlatformImageSource("DarkUnassignedImage");
		}
	}
}
