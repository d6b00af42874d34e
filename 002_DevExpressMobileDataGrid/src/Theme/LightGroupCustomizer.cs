/*
 * Styles the light theme's group rows: a background that depends on the platform, the default
 * padding and bold default font, a layout that fills the bounds, and a right-arrow image.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightGroupCustomizer : IGroupCustomizer {
        public Color BackgroundColor { get; set; }
        public ThemeFontAttributes Font { get; set; }
        public Thickness Padding { get; set; }
        public LightGroupCustomizer() {
            // The OnPlatform values are for iOS, Android and Windows Phone, in that order.
            BackgroundColor = Device.OnPlatform<Color>(Color.FromRgb(239, 239, 244), Color.FromRgb(242, 242, 242), Color.FromRgb(239, 239, 244));
            Padding = ThemeBase.CreateDefaultPadding();
            Font = ThemeBase.CreateDefaultFont(Color.Black);
        }
        /// <summary>
        /// There is no border trimming here; the view fills the whole bounds it is given.
        /// </summary>
        public virtual void LocateViewInRow(View view, Rectangle cellBounds) {
            view.Layout(cellBounds);
        }
        public virtual ImageSource CreateArrowRightImageSource() {
            return ThemeManager.AcquirePlatformImageSource("LightGroupArrowRight");
        }
    }
}
