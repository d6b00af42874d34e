/*
 * Sets the light theme's dialog form look: a white panel with 20 units of padding on every side,
 * large bold caption fonts, and separate colors for the full-screen variant.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightDialogFormCustomizer : IDialogFormCustomizer {
        public Color BackgroundColor { get; set; }
        public ThemeFontAttributes CaptionFont { get; set; }
        public ThemeFontAttributes FullScreenCaptionFont { get; set; }
        public Color CaptionBackgroundColor { get; set; }
        public Thickness PanelPadding { get; set; }
        public Color FullScreenBorderColor { get; set; }
        public Color FullScreenBackgroundColor { get; set; }

        public LightDialogFormCustomizer() {
            BackgroundColor = Color.White;
            PanelPadding = new Thickness(20, 20, 20, 20);
            // This is a literal equal to LightColors.BorderColor rather than a read of it, so
            // changing that shared field does not change this one.
            FullScreenBorderColor = new Color(0.86, 0.86, 0.88);
            FullScreenBackgroundColor = LightColors.BackgroundColor;
            // The two caption fonts differ only in color: black for full screen, and white for the
            // normal caption, whose background color is set below.
            FullScreenCaptionFont = new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Large), FontAttributes.Bold, Color.Black);
            CaptionFont = new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Large), FontAttributes.Bold, Color.White);
            CaptionBackgroundColor = Color.FromRgb(0, 122, 255);
        }
    }
}
