using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	public static class ColumnsLayoutCalculator {
		/// <summary>
		/// Fits the items into areaWidth in proportion to their Width, never below MinWidth. Example:
		/// widths 100 and 300 in 200 give 50 and 150.
		/// </summary>
		public static void CalculateColumnsWidth(IEnumerable<ILayoutCalculatorItem> items, double areaWidth) {
			double total = 0;
			foreach(ILayoutCalculatorItem item in items)
				total += System.Math.Max(item.Width, item.MinWidth);
			foreach(ILayoutCalculatorItem item in items) {
				double width = System.Math.Max(item.Width, item.MinWidth);
				item.ActualWidth = total > 0 ? System.Math.Max(item.MinWidth, width * areaWidth / total) : 0;
			}
		}
	}
}
