/*
 * Supplies the label font that a theme uses for the column chooser.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IColumnChooserCustomizer {
		ThemeFontAttributes LabelFont { get; }
	}
}
