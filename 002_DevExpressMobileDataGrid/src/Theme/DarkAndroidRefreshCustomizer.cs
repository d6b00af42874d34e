/*
 * Supplies the dark theme's Android refresh bar color, set to RGB 51, 181, 229 and settable
 * afterward.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkAndroidRefreshCustomizer : IAndroidRefreshCustomizer {
        public Color BarColor { get; set; }
        public DarkAndroidRefreshCustomizer() {
            this.BarColor = Color.FromRgb(51, 181, 229);
        }
    }
}
