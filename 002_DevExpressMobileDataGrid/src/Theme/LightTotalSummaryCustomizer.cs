/*
 * Styles the light theme's total summary panel with LightColors defaults and positions each
 * summary view inside the panel.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightTotalSummaryCustomizer : ITotalSummaryCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }

        Thickness panelPadding;
        public Thickness Padding { set { panelPadding = value; } }

        ThemeFontAttributes font;
        public ThemeFontAttributes Font { set { font = value; } }

        double borderThickness = 1;
        public LightTotalSummaryCustomizer() {
            BackgroundColor = LightColors.BackgroundColor;
            BorderColor = LightColors.BorderColor;
            Padding = LightColors.PanelPadding;
            Font = LightColors.Font;
        }
        /// <summary>
        /// Unlike cells, there is no fixed-column adjustment here. Each view moves down 1 and loses
        /// 1 in height, and only the last view also loses 2 in width. Example: a last view at (0,
        /// 0, 70, 30) becomes (0, 1, 68, 29).
        /// </summary>
        public virtual void LocateSummaryViewInPanel(View summaryView, Rectangle summaryBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            var width = !isLast ? 0 : 2 * borderThickness;
            summaryView.Layout(new Rectangle(summaryBounds.X, summaryBounds.Y + borderThickness, summaryBounds.Width - width, summaryBounds.Height - borderThickness));
        }
    }
}
