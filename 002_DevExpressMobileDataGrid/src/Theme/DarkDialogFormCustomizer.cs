/*
 * Sets the dark dialog form's panel and caption backgrounds, the full-screen border and
 * background, twenty-unit padding on every side, and bold white Large caption fonts.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public class DarkDialogFormCustomizer : IDialogFormCustomizer {
		public Color BackgroundColor {get;set;}
		public Color CaptionBackgroundColor {get;set;}
		public ThemeFontAttributes CaptionFont {get;set;}
		public ThemeFontAttributes FullScreenCaptionFont {get;set;}
		public Thickness PanelPadding {get;set;}
		public Color FullScreenBorderColor {get;set;}
		public Color FullScreenBackgroundColor {get;set;}
		public DarkDialogFormCustomizer() {
			BackgroundColor = Color.FromRgb(68, 68, 69);
			CaptionBackgroundColor = Color.FromRgb(14, 133, 255);
			// Same RGB as DarkColors.BorderColor, but written out, so it does not follow
			// reassignments of that field.
			FullScreenBorderColor = new Color(0.29, 0.29, 0.3);
			FullScreenBackgroundColor = DarkColors.BackgroundColor;
			PanelPadding = new Thickness(20, 20, 20, 20);
			// Large maps to 19 through FontSizeFromNamedSize; the two caption fonts are separate
			// but equal instances.
			CaptionFont = new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Large), FontAttributes.Bold, Color.White);
			FullScreenCaptionFont = new ThemeFontAttributes("HelveticaNeue", ThemeFontAttributes.FontSizeFromNamedSize(NamedSize.Large), FontAttributes.Bold, Color.White);
		}
	}
}
