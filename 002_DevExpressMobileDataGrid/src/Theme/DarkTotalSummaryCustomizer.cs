/*
 * Holds dark total-summary colors, padding and font, and places summary views in the summary panel
 * below a one-unit top border.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkTotalSummaryCustomizer : ITotalSummaryCustomizer {
		double borderThickness = 1;
		Thickness padding;
		ThemeFontAttributes font;
		public Color BackgroundColor {get;set;}
		public Color BorderColor {get;set;}
		public Thickness Padding {set{padding=value;}}
		public ThemeFontAttributes Font {set{font=value;}}
		public DarkTotalSummaryCustomizer() {
            this.BackgroundColor = DarkColors.BackgroundColor;
            this.BorderColor = DarkColors.BorderColor;
            this.Padding = DarkColors.PanelPadding;
            this.Font = DarkColors.Font;
		}
		public virtual void LocateSummaryViewInPanel(View summaryView, Rectangle summaryBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			// Only the last summary loses width, two units; every summary shifts down one unit and
			// loses one unit of height, whatever the fixed-column flags are. Example: Y=0, W=90,
			// H=30, last gives Y=1, W=88, H=29.
			var separatorWidth = (!isLast) ? 0 : (2 * borderThickness);
			summaryView.Layout(new Rectangle(summaryBounds.X, (summaryBounds.Y) + (borderThickness), summaryBounds.Width - (separatorWidth), summaryBounds.Height - borderThickness));
		}
	}
}
