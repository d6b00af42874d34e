/*
 * Asks the grid for the hit-test accessor of a view and tests the point, returning null when there
 * is no accessor.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class HitInfoHelper {
		public static GridHitInfo GetHitInfo(GridControl grid, View affectedView, Point location) {
			IHitTestAccess accessor = grid.FindHitTestAccessor(affectedView);
			if(accessor == null) return null;
			return accessor.HitTest(location);
		}
	}
}
