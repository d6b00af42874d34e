/*
 * Adjusts X and width beside fixed-column separators: a right border shifts X by one and trims one
 * unit, a left border trims two, and right wins when both flags are set.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
    public class DarkFixedColumnSeparatorHelper {
		public static double GetX(double x, bool isRightFixedColumnBorder) {
			if (isRightFixedColumnBorder) {
				return x + 1;
			}
			return x;
		}
		public static double GetWidth(double width, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
			if (isRightFixedColumnBorder) {
				return width - 1;
			}
			if (isLeftFixedColumnBorder) {
				return width - 2;
			}
			return width;
		}
	}
}
