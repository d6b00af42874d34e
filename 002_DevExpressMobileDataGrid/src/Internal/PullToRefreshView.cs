using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// The grid's pull-to-refresh bar: how far the pull has come (Progress, 100 starts a refresh),
	/// whether the bar shows and its color. Each change is raised under the property's name, which
	/// the native bar follows.
	/// </summary>
	public class PullToRefreshView : View {
		int progress;
		bool visibility;
		Color barColor;
		public int Progress {
			get { return progress; }
			set { if(progress != value) { progress = value; OnPropertyChanged(); } }
		}
		public bool Visibility {
			get { return visibility; }
			set { if(visibility != value) { visibility = value; OnPropertyChanged(); } }
		}
		public Color BarColor {
			get { return barColor; }
			set { if(barColor != value) { barColor = value; OnPropertyChanged(); } }
		}
	}
}
