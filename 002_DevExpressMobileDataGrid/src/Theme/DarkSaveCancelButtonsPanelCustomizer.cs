/*
 * Sets the dark save/cancel panel's background, a border equal in value to DarkColors.BorderColor,
 * and a bold default font with RGB 119, 199, 255 text.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkSaveCancelButtonsPanelCustomizer : ISaveCancelButtonsPanelCustomizer {
        public Color BackgroundColor  {get; set;}
        public Color BorderColor { get; set; }
        public ThemeFontAttributes Font  {get; set;}
        public DarkSaveCancelButtonsPanelCustomizer() {
			BackgroundColor = Color.FromRgb(48, 48, 48);
            BorderColor = new Color(0.29, 0.29, 0.3);
			Font = ThemeBase.CreateDefaultFont(Color.FromRgb(119, 199, 255), FontAttributes.Bold);
        }
    }
}
