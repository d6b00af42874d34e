/*
 * Holds the dark theme's iOS refresh indicator color, a gray with all three channels at 0.71.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkIOSRefreshCustomizer : IIOSRefreshCustomizer {
        public Color RefreshColor { get; set; }
        public DarkIOSRefreshCustomizer() {
            RefreshColor = new Color(0.71, 0.71, 0.71);
        }
    }
}
