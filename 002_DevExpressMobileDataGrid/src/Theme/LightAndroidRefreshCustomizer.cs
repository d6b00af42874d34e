/*
 * Holds the light theme's Android refresh bar color, the same RGB 51, 181, 229 as the dark theme.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightAndroidRefreshCustomizer : IAndroidRefreshCustomizer {
        public Color BarColor { get; set; }
        public LightAndroidRefreshCustomizer() {
            BarColor = Color.FromRgb(51, 181, 229);
        }
    }
}
