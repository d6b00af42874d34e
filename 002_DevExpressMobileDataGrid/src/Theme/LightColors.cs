/*
 * Holds the light theme's shared default colors, font and padding, which the Light customizers
 * read in their constructors. Every field is public, static and writable.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public static class LightColors {
        public static Color BackgroundColor = Color.White;
        public static Color FontColor = Color.Black;
        public static Color BorderColor = new Color(0.86, 0.86, 0.88);
        /// <summary>
        /// Static initializers run in textual order, so FontColor must stay declared above Font, or
        /// Font would read FontColor before it is set.
        /// </summary>
        public static ThemeFontAttributes Font = ThemeBase.CreateDefaultFont(FontColor);
        public static Thickness PanelPadding = ThemeBase.CreateDefaultPadding();
        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order.
        /// </summary>
        public static Color SelectionColor = Device.OnPlatform<Color>(Color.FromRgb(76, 161, 255), Color.FromRgb(157, 216, 237), Color.FromRgb(47, 125, 154));
        public static Color SelectionFontColor = Device.OnPlatform<Color>(Color.White, Color.Black, Color.White);
        public static Color HighlightColor = Color.FromRgb(255, 227, 76);
        public static Color PopupMenuHighlightColor = Color.FromRgba(0, 0, 0, 64);
    }
}
