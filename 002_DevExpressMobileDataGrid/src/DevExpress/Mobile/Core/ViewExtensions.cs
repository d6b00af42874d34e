/*
 * Converts a point from one view's coordinates into another's. FullViewOffset sums X and Y up the
 * visual parent chain, subtracting the scroll offset of each ExtendedScrollView it passes, and
 * reports the topmost element. ProjectToView then adds the view's offset and subtracts the
 * target's offset.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	public static class ViewExtensions {
		/// <summary>
		/// The topmost element's own X and Y are never added, because the loop stops once an
		/// element has no visual parent.
		/// </summary>
		static Point FullViewOffset(VisualElement view, out VisualElement root) {
			Point result = Point.Zero;
			VisualElement currentView = view;
            while (VisualElementHelper.GetParentView(currentView) != null) {
                result = result.Offset(currentView.X, currentView.Y);
                var ev = currentView as DataGrid.Internal.ExtendedScrollView;
                if (ev != null)
                    result = result.Offset(-ev.Offset.X, -ev.Offset.Y);
                currentView = VisualElementHelper.GetParentView(currentView);
            }
			root = currentView;
			return result;
		}
		public static Point ProjectToView(this View view, Point location, View target) {
			if(target == null)
				return Point.Zero;
			VisualElement viewRoot;
			Point viewOffset = FullViewOffset(view, out viewRoot);
			VisualElement targetRoot;
			Point targetOffset = FullViewOffset(target, out targetRoot);
			// Views under different roots share no common frame, so the point is returned
			// unchanged.
			if(viewRoot != targetRoot)
				return location;
			// For example, with a view offset of (10, 50) and a target offset of (0, 20), the
			// location (5, 5) maps to (15, 35).
			return location.Offset(viewOffset.X - targetOffset.X, viewOffset.Y - targetOffset.Y);
		}
	}
}
