/*
 * Sets the color of the light theme's Windows Phone refresh bar to a fixed value.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightWinPhoneRefreshCustomizer : IWinPhoneRefreshCustomizer {
        public Color BarColor { get; set; }
        public LightWinPhoneRefreshCustomizer() {
            BarColor = Color.FromRgb(51, 181, 229);
        }
    }
}
