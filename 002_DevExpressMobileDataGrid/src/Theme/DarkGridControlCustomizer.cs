/*
 * Holds dark grid-level background and border colors and the popup menu highlight from DarkColors.
 * The border is one unit on the top edge only (left, top, right, bottom = 0, 1, 0, 0).
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkGridControlCustomizer : IGridControlCustomizer {
        public Color BackgroundColor { get; set; }
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
		public Color PopupMenuHighlightColor {get;set;}
		public DarkGridControlCustomizer() {
			this.BackgroundColor = DarkColors.BackgroundColor;
			this.BorderColor = DarkColors.BorderColor;
            this.BorderThickness = new Thickness(0, 1, 0, 0);
			this.PopupMenuHighlightColor = DarkColors.PopupMenuHighlightColor;
		}		
    }
}
