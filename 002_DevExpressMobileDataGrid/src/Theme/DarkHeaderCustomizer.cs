/*
 * Provides the dark column header colors and font, places header views in the header panel leaving
 * room for borders, and fetches the up and down arrow images by dark names.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkHeaderCustomizer : IHeaderCustomizer {
		double borderThickness = 1;
		Thickness padding;
		public Color BackgroundColor {get;set;}
		public Color BorderColor {get;set;}
		public Thickness Padding {set{padding=value;}}
		public ThemeFontAttributes Font {get;set;}
		public DarkHeaderCustomizer() {
            this.BackgroundColor = DarkColors.BackgroundColor;
            this.BorderColor = DarkColors.BorderColor;
            this.Padding = DarkColors.PanelPadding;
            this.Font = DarkColors.Font;
		}
		public virtual void LocateHeaderViewInPanel(View header, Rectangle headerBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			// The last header loses two border units of width instead of one, and every header
			// loses one unit of height. Example: W=120, H=44, last, left fixed border gives width
			// 120-2-2=116 and height 43.
			var separatorWidth = ((!isLast)) ? borderThickness : (2 * borderThickness);
			header.Layout(new Rectangle(DarkFixedColumnSeparatorHelper.GetX(headerBounds.X, isRightFixedColumnBorder), headerBounds.Y, DarkFixedColumnSeparatorHelper.GetWidth(headerBounds.Width - separatorWidth, isLeftFixedColumnBorder, isRightFixedColumnBorder), headerBounds.Height - borderThickness));
		}
		public virtual ImageSource CreateArrowDownImageSource() {
			return ThemeManager.AcquirePlatformImageSource("DarkArrowDown");
		}
		public virtual ImageSource CreateArrowUpImageSource() {
			return ThemeManager.AcquirePlatformImageSource("DarkArrowUp");
		}
	}
}
