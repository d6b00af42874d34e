/*
 * Supplies the background color, border color and font for the save/cancel buttons panel.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface ISaveCancelButtonsPanelCustomizer {
		Color BackgroundColor { get; }
		Color BorderColor { get; }
		ThemeFontAttributes Font { get; }
	}
}
