/*
 * Supplies the light theme's look for data cells. It copies default colors, padding and font from
 * LightColors when constructed, computes the rectangle each cell view is laid out in, and provides
 * the image sources for checked, unchecked and unassigned states. Image names are resolved through
 * ThemeManager.AcquirePlatformImageSource.
 */
using Xamarin.Forms;
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightCellCustomizer : ICellCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public Color SelectionColor { get; set; }
        public Color SelectionFontColor { get; set; }

        Color highlightColor;
        public Color HighlightColor { set { highlightColor = value; } }
        public Thickness Padding { get; set; }
        public ThemeFontAttributes Font { get; set; }

        /// <summary>
        /// Width of the gap taken off a cell's right edge and off every cell's bottom edge.
        /// </summary>
        double borderThickness = 1;
        public LightCellCustomizer() {
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            Padding = LightColors.PanelPadding;
            Font = LightColors.Font;
            SelectionColor = LightColors.SelectionColor;
            SelectionFontColor = LightColors.SelectionFontColor;
            HighlightColor = LightColors.HighlightColor;
        }
        /// <summary>
        /// Non-last cells lose 1 in width and the last loses none; every cell loses 1 in height.
        /// Example: bounds X=100, width 80, height 40, not last, with no fixed border, give (100,
        /// Y, 79, 39); at a right fixed-column border the same bounds give X=101 and width 78.
        /// </summary>
        public virtual void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            var width = !isLast ? borderThickness : 0;
            cell.Layout(new Rectangle(LightFixedColumnSeparatorHelper.GetX(cellBounds.X, isRightFixedColumnBorder), cellBounds.Y, LightFixedColumnSeparatorHelper.GetWidth(cellBounds.Width - width, isLeftFixedColumnBorder, isRightFixedColumnBorder), cellBounds.Height - borderThickness));
        }
        public virtual ImageSource CreateCheckedImageSource() {
            return ThemeManager.AcquirePlatformImageSource("LightCheckedImage");
        }
        public virtual ImageSource CreateUncheckedImageSource() {
            return ThemeManager.AcquirePlatformImageSource("LightUncheckedImage");
        }
        public virtual ImageSource CreateUnassignedImageSource() {
            return ThemeManager.AcquirePlatformImageSource("LightUnassignedImage");
        }
    }
}
