/*
 * Walks up the Parent chain, skipping non-visual Elements, to the nearest VisualElement; it
 * returns null if there is none.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	public static class VisualElementHelper {
		public static VisualElement GetParentView(VisualElement element) {
			Element parent = element.Parent;
			while(parent != null) {
                VisualElement view = parent as VisualElement;
                if (view != null)
                    return view;
                parent = parent.Parent;
			}
			return null;
		}
	}
}
