/*
 * Styles the light theme's new-item row with LightColors defaults and positions its cell views,
 * trimming borders the same way LightHeaderCustomizer does.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightNewItemRowCustomizer : INewItemRowCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public ThemeFontAttributes Font { get; set; }

        double borderThickness = 1;
        public LightNewItemRowCustomizer() {
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            Font = LightColors.Font;
        }
        public virtual void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            // Non-last cells lose 1 in width, the last loses 2, and every cell loses 1 in height.
            // Example: a last cell of width 90 and height 40 at a right fixed-column border gets
            // width 87, placed at X+1.
            var width = !isLast ? borderThickness : 2 * borderThickness;
            cell.Layout(new Rectangle(LightFixedColumnSeparatorHelper.GetX(cellBounds.X, isRightFixedColumnBorder), cellBounds.Y, LightFixedColumnSeparatorHelper.GetWidth(cellBounds.Width - width, isLeftFixedColumnBorder, isRightFixedColumnBorder), cellBounds.Height - borderThickness));
        }
    }
}
