/*
 * Supplies colors and font for the dark load-more view, with a white activity indicator, and
 * places the view over its full row bounds with no border inset.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkLoadMoreViewCustomizer : ILoadMoreViewCustomizer {
		public Color BackgroundColor { get; set; }
        public Color ActivityViewColor { get; set; }
		public ThemeFontAttributes Font { get; set; }
        public Color BorderColor { get; set; }
        public DarkLoadMoreViewCustomizer() {
            ActivityViewColor = Color.White;
			BackgroundColor = DarkColors.BackgroundColor;
            BorderColor = DarkColors.BorderColor;
			Font = DarkColors.Font;
        }
		public virtual void LocateViewInRow(View view, Rectangle cellBounds) {
            view.Layout(cellBounds);
        }
    }
}
