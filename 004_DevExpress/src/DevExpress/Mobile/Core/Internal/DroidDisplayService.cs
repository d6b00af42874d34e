using DevExpress.Mobile.DataGrid;

namespace DevExpress.Mobile.Core.Internal {
	/// <summary>
	/// Native sizes on Android are pixels: a size in points times the display density, e.g. 10
	/// points are 30 pixels at density 3.
	/// </summary>
	class DroidDisplayService : IDisplayService {
		public int ConvertToNativeSize(int value) {
			return (int)(value * global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
		}
	}
}
