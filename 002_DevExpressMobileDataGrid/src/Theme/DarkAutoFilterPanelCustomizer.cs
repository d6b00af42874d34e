/*
 * Holds the dark theme's auto-filter panel background, border color and padding, copied from
 * DarkColors in the constructor.
 */
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkAutoFilterPanelCustomizer : IAutoFilterPanelCustomizer {
        int borderThickness = 1;
        Color background;
        Color border;
        Thickness padding;
        /// <summary>
        /// These setter-only properties write the private fields, and the values cannot be read
        /// back through these members.
        /// </summary>
        public Color BackgroundColor { set { background = value; } }
        public Color BorderColor { set { border = value; } }
        internal Thickness PanelPadding { set { padding = value; } }
        public DarkAutoFilterPanelCustomizer() {
            this.BackgroundColor = DarkColors.BackgroundColor;
            this.BorderColor = DarkColors.BorderColor;
            this.PanelPadding = DarkColors.PanelPadding;
        }
    }
}
