/*
 * Holds the dark theme's Windows Phone refresh bar color, RGB 51, 181, 229, the same as the
 * Android one.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkWinPhoneRefreshCustomizer : IWinPhoneRefreshCustomizer {
        public Color BarColor { get; set; }
        public DarkWinPhoneRefreshCustomizer(){
            BarColor = Color.FromRgb(51, 181, 229);
        }
    }
}
