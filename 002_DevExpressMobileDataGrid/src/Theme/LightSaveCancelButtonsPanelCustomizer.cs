/*
 * Styles the light theme's save and cancel buttons panel with a white background, a fixed border
 * color and a bold font of the default size.
 */
using DevExpress.Mobile.Core;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightSaveCancelButtonsPanelCustomizer : ISaveCancelButtonsPanelCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public ThemeFontAttributes Font { get; set; }
        public LightSaveCancelButtonsPanelCustomizer() {
            BackgroundColor = Color.White;
            BorderColor = Color.FromRgb(141, 184, 255);
            // Passes Bold explicitly, which matches what the one-argument CreateDefaultFont
            // overload uses.
            Font = ThemeBase.CreateDefaultFont(Color.FromRgb(40, 134, 238), FontAttributes.Bold);
        }
    }
}
