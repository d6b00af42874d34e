using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public static class CellInfoHelper {
		/// <summary>
		/// True when x falls within [childX, childX + childWidth) of a visible child.
		/// </summary>
		public static bool CheckPositionInChild(double x, View child, double childX, double childWidth) {
			return child != null && child.IsVisible && x >= childX && x < childX + childWidth;
		}
	}
}
