/*
 * Holds the light auto-filter panel's background, border color and padding, copied from
 * LightColors when constructed; the setter-only properties write private fields.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightAutoFilterPanelCustomizer : IAutoFilterPanelCustomizer {
        int borderThickness = 1;
        Color background;
        Color border;
        Thickness padding;
        public Color BackgroundColor { set { background = value; } }
        public Color BorderColor { set { border = value; } }
        internal Thickness PanelPadding { set { padding = value; } }
        public LightAutoFilterPanelCustomizer() {
            this.BackgroundColor = LightColors.BackgroundColor;
            this.BorderColor = LightColors.BorderColor;
            this.PanelPadding = LightColors.PanelPadding;
        }
    }
}
