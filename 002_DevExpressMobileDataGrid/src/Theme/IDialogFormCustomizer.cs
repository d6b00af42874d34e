/*
 * Theme values for dialog forms: background, border and caption colors. It also gives caption
 * fonts for normal and full-screen modes, and panel padding.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface IDialogFormCustomizer {
		Color BackgroundColor { get; }
		Color FullScreenBorderColor { get; }
		Color FullScreenBackgroundColor { get; }
		ThemeFontAttributes CaptionFont { get; }
		ThemeFontAttributes FullScreenCaptionFont { get; }
		Color CaptionBackgroundColor { get; }
		Thickness PanelPadding { get; }
	}
}
