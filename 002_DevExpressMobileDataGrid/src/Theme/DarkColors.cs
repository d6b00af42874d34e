/*
 * Shared static palette for the dark theme. The Dark customizers copy these values when they are
 * constructed, so reassigning a field later leaves customizers that already exist unchanged.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public static class DarkColors {
		/// <summary>
		/// Device.OnPlatform picks among the iOS, Android and Windows Phone values; all three are
		/// black here, as in SelectionColor.
		/// </summary>
		public static Color BackgroundColor = Device.OnPlatform<Color>(Color.Black, Color.Black, Color.Black);
		public static Color BorderColor = new Color(0.29, 0.29, 0.3);
		public static Color FontColor = new Color(0.78, 0.78, 0.8);
		public static ThemeFontAttributes Font = ThemeBase.CreateDefaultFont(FontColor);
		public static Thickness PanelPadding = ThemeBase.CreateDefaultPadding();
		public static Color SelectionColor = Device.OnPlatform<Color>(Color.FromRgb(0, 0, 154), Color.FromRgb(0, 0, 154), Color.FromRgb(0, 0, 154));
		public static Color SelectionFontColor = Color.White;
        public static Color HighlightColor = Color.FromRgb(255, 227, 76);
        public static Color PopupMenuHighlightColor = Color.FromRgba(0, 0, 0, 64);
    }
}
