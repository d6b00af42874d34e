/*
 * Styles the light theme's column headers with LightColors defaults, positions each header view
 * inside its panel bounds, and supplies the up and down arrow images.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightHeaderCustomizer : IHeaderCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        Thickness panelPadding;
        public Thickness Padding { set { panelPadding = value; } }
        public ThemeFontAttributes Font { get; set; }

        double borderThickness = 1;
        public LightHeaderCustomizer() {
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            Padding = LightColors.PanelPadding;
            Font = LightColors.Font;
        }
        public virtual void LocateHeaderViewInPanel(View header, Rectangle headerBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            // The last header loses 2 in width and the others lose 1; every header loses 1 in
            // height before the fixed-column adjustment. Example: a last header at X=200, width
            // 80, height 44 gives (200, Y, 78, 43); at a left fixed-column border its width would
            // be 76.
            var width = !isLast ? borderThickness : 2 * borderThickness;
            header.Layout(new Rectangle(LightFixedColumnSeparatorHelper.GetX(headerBounds.X, isRightFixedColumnBorder), headerBounds.Y, LightFixedColumnSeparatorHelper.GetWidth(headerBounds.Width - width, isLeftFixedColumnBorder, isRightFixedColumnBorder), headerBounds.Height - borderThickness));
        }
        public virtual ImageSource CreateArrowDownImageSource() {
            return ThemeManager.AcquirePlatformImageSource("LightArrowDown");
        }
        public virtual ImageSource CreateArrowUpImageSource() {
            return ThemeManager.AcquirePlatformImageSource("LightArrowUp");
        }
    }
}
