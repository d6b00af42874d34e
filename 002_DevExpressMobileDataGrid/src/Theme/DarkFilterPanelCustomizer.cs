/*
 * Holds the dark filter panel's background, border, padding and font, each copied from DarkColors
 * at construction.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkFilterPanelCustomizer : IFilterPanelCustomizer {
		int borderThickness = 1;
		Color background;
		Color border;
		ThemeFontAttributes font;
		Thickness padding;
		/// <summary>
		/// These properties have only setters, which store into private fields that the class
		/// exposes no other way.
		/// </summary>
		public Color BackgroundColor { set { background = value; } }
		public Color BorderColor { set { border = value; } }
		public ThemeFontAttributes Font { set { font = value; } }
        public Thickness PanelPadding { set { padding = value; } } 
        public DarkFilterPanelCustomizer() {
            this.BackgroundColor = DarkColors.BackgroundColor;
            this.BorderColor = DarkColors.BorderColor;
            this.PanelPadding = DarkColors.PanelPadding;
            this.Font = DarkColors.Font;
        }
	}
}
