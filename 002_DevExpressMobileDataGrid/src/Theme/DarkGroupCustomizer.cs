/*
 * Supplies the dark group row look: a gray background with all channels at 0.26, default padding,
 * and a default font. It lays its view over the full bounds and loads a right-arrow image by its
 * dark name.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkGroupCustomizer : IGroupCustomizer {
		public Color BackgroundColor {get;set;}
		public Thickness Padding {get;set;}
		public ThemeFontAttributes Font {get;set;}
		public DarkGroupCustomizer() {
			BackgroundColor = new Color(0.26);
			Padding = ThemeBase.CreateDefaultPadding();
			Font = ThemeBase.CreateDefaultFont(new Color(0.78, 0.78, 0.8));
		}
		public virtual void LocateViewInRow(View view, Rectangle cellBounds) {
			view.Layout(cellBounds);
		}
		public virtual ImageSource CreateArrowRightImageSource() {
			return ThemeManager.AcquirePlatformImageSource("DarkGroupArrowRight");
		}
	}
}
