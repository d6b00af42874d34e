using Android.Views;

namespace DevExpress.Mobile.DataGrid.Android {
	/// <summary>
	/// Converts between Forms device points (dp) and the native view's pixels by the display
	/// density: at density 3, 10 points are 30 pixels.
	/// </summary>
	static class DXAndroidUtils {
		public static double DevicePointsToPixel(View view, double points) {
			return points * view.Context.Resources.DisplayMetrics.Density;
		}
		public static double PixelToDevicePoints(View view, double pixels) {
			return pixels / view.Context.Resources.DisplayMetrics.Density;
		}
	}
}
