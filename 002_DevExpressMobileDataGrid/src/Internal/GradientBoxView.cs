/*
 * A view that exposes two read-only colours, Color and Color2.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class GradientBoxView : View {
		Color color;
		Color color2;
		public Color Color { get { return color; } }
		public Color Color2 { get { return color2; } }
	}
}
