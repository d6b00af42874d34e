/*
 * Holds the light theme's filter panel colors, padding and font, and takes every default from
 * LightColors when constructed.
 */
using Xamarin.Forms;
using DevExpress.Mobile.Core;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightFilterPanelCustomizer : IFilterPanelCustomizer {
        Color backgroundColor;
        public Color BackgroundColor { set { backgroundColor = value; } }

        Color borderColor;
        public Color BorderColor { set { borderColor = value; } }

        ThemeFontAttributes font;
        public ThemeFontAttributes Font { set { font = value; } }

        Thickness panelPadding;
        public Thickness PanelPadding { set { panelPadding = value; } }
        int borderThickness = 1;
        /// <summary>
        /// Colors and padding are structs, so later changes to LightColors do not reach an existing
        /// instance.
        /// </summary>
        public LightFilterPanelCustomizer() {
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            PanelPadding = LightColors.PanelPadding;
            Font = LightColors.Font;
        }
    }
}
