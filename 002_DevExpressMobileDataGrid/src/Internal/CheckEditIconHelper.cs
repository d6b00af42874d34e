/*
 * Maps a nullable check state to an image from the current theme's cell customizer: null gives the
 * unassigned image, true the checked one and false the unchecked one.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using Xamarin.Forms;
    using DevExpress.Mobile.DataGrid.Theme;

    internal class  CheckEditIconHelper {
        public static ImageSource GetImageSource(bool? value) {
            if(!value.HasValue) {
                return ThemeManager.Theme.CellCustomizer.CreateUnassignedImageSource();
            }
            else {
                if(value.Value) {
                    return ThemeManager.Theme.CellCustomizer.CreateCheckedImageSource();
                }
                else {
                    return ThemeManager.Theme.CellCustomizer.CreateUncheckedImageSource();
                }
            }
        }
    }
}
