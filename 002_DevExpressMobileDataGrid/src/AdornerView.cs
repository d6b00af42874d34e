using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// An overlay over its owner for popups: children are placed by whoever adds them, and it
	/// takes touches only while not input-transparent, so a tap beside a popup can close it.
	/// </summary>
	public class AdornerView : Layout<View> {
		public void SetInputTransparent(bool value) {
			InputTransparent = value;
		}
		protected override void LayoutChildren(double x, double y, double width, double height) {
		}
		protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint) {
			return new SizeRequest(Size.Zero);
		}
	}
}
