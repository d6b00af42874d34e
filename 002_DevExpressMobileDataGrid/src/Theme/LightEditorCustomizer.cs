/*
 * Gives the light theme's in-grid cell editors their background, unfocused highlight color and
 * fonts, and positions an editor view inside its cell bounds. Form editors get a separate font
 * from ThemeBase that is larger and not bold.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightEditorCustomizer : IEditorCustomizer {
        public Color EditorBackgroundColor { get; set; }
        public Color UnfocusedCellHighlighting { get; set; }
        public ThemeFontAttributes Font { get; set; }
        public ThemeFontAttributes FormEditorsFont { get; set; }

        double borderThickness = 1;
        public LightEditorCustomizer() {
            EditorBackgroundColor = Xamarin.Forms.Color.White;
            UnfocusedCellHighlighting = Xamarin.Forms.Color.FromRgb(219, 236, 255);
            Font = ThemeBase.CreateDefaultFont(Xamarin.Forms.Color.Black);
            FormEditorsFont = ThemeBase.CreateDefaultFontForFormEditors(Xamarin.Forms.Color.Black);
        }
        /// <summary>
        /// Unlike LightCellCustomizer, this always takes 1 off the width, even in the last column,
        /// and then applies the fixed-column adjustment. Example: X=0, width 60, height 40 at a
        /// left fixed-column border give (0, Y, 57, 39).
        /// </summary>
        public virtual void LocateCellViewInRow(View cell, Rectangle cellBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            cell.Layout(new Rectangle(LightFixedColumnSeparatorHelper.GetX(cellBounds.X, isRightFixedColumnBorder), cellBounds.Y, LightFixedColumnSeparatorHelper.GetWidth(cellBounds.Width - borderThickness, isLeftFixedColumnBorder, isRightFixedColumnBorder), cellBounds.Height - borderThickness));
        }
    }
}
