using Xamarin.Forms;

namespace DevExpress.Utils {
	public static class DXColor {
		/// <summary>
		/// A color never assigned (Color.Default, also default(Color)) is empty.
		/// </summary>
		public static bool IsEmpty(Color color) {
			return color.IsDefault;
		}
	}
}
