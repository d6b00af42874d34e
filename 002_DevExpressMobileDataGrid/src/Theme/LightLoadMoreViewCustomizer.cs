/*
 * Styles the light theme's load-more row, taking background, border and font from LightColors and
 * setting a white activity indicator color.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightLoadMoreViewCustomizer : ILoadMoreViewCustomizer {
        public Color BackgroundColor { get; set; }
        public Color ActivityViewColor { get; set; }
        public ThemeFontAttributes Font { get; set; }
        public Color BorderColor { get; set; }
        public LightLoadMoreViewCustomizer() {
            ActivityViewColor = Color.White;
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            Font = LightColors.Font;
        }

        /// <summary>
        /// The view takes the whole bounds it is given, with no border trimming.
        /// </summary>
        public virtual void LocateViewInRow(View view, Rectangle cellBounds) {
            view.Layout(cellBounds);
        }
    }
}
