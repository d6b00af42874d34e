using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A picker drawn with the grid's cell font and color; ShowHint shows the title as a hint
	/// while nothing is picked. Each change is raised under the property's name.
	/// </summary>
	public class PickerControl : Picker {
		Font font;
		Color fontColor;
		bool showHint;
		public Font Font {
			get { return font; }
			set { if(font != value) { font = value; OnPropertyChanged(); } }
		}
		public Color FontColor {
			get { return fontColor; }
			set { if(fontColor != value) { fontColor = value; OnPropertyChanged(); } }
		}
		public bool ShowHint {
			get { return showHint; }
			set { if(showHint != value) { showHint = value; OnPropertyChanged(); } }
		}
	}
}
