/*
 * Gives the light theme's column chooser a medium-size, non-bold, black label font.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightColumnChooserCustomizer : IColumnChooserCustomizer {
        public ThemeFontAttributes LabelFont { get; set; }

        public LightColumnChooserCustomizer() {
            LabelFont = new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Medium), FontAttributes.None, Color.Black);
        }
    }
}
