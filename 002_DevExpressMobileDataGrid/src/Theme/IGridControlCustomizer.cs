/*
 * Grid-wide theme values: background color, border color and thickness, and the popup-menu
 * highlight color.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IGridControlCustomizer {
		Color BackgroundColor { get; }
		Color BorderColor { get; }
		Thickness BorderThickness { get; }
		Color PopupMenuHighlightColor { get; }
	}
}
