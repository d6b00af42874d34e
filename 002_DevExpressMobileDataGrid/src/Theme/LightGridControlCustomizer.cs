/*
 * Sets the light theme's grid-wide background, border and popup-menu highlight colors, all taken
 * from LightColors, plus the border thickness.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightGridControlCustomizer : IGridControlCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
        public Color PopupMenuHighlightColor { get; set; }
        public LightGridControlCustomizer() {
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            // Thickness takes left, top, right and bottom in that order, so only the top border is
            // 1 unit thick.
            BorderThickness = new Thickness(0, 1, 0, 0);
            PopupMenuHighlightColor = LightColors.PopupMenuHighlightColor;
        }
    }
}
