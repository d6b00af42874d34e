/*
 * Adjusts a column view's X and width at fixed-column borders. A right border shifts the view 1
 * unit right and narrows it by 1; a left border narrows it by 2.
 */
namespace DevExpress.Mobile.DataGrid.Theme {
    public class LightFixedColumnSeparatorHelper {
        public static double GetX(double x, bool isRightFixedColumnBorder) {
            if (isRightFixedColumnBorder) {
                return x + 1;
            } else {
                return x;
            }
        }
        /// <summary>
        /// The right-border check comes first, so when both flags are set the width shrinks by only
        /// 1.
        /// </summary>
        public static double GetWidth(double width, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder) {
            if (isRightFixedColumnBorder) {
                return width - 1;
            } else if (isLeftFixedColumnBorder) {
                return width - 2;
            }
            return width;
        }
    }
}
