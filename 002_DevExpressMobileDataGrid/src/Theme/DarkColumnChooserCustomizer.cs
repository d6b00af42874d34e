/*
 * Gives the column chooser a dark label font: HelveticaNeue at Medium size (17 through
 * FontSizeFromNamedSize), no attributes, and the same RGB as DarkColors.FontColor.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkColumnChooserCustomizer : IColumnChooserCustomizer {
		 public ThemeFontAttributes LabelFont { get; set; }
		 public DarkColumnChooserCustomizer() {
			LabelFont = new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Medium), FontAttributes.None, new Color(0.78, 0.78, 0.8));
         }
    }
}
