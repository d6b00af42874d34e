/*
 * Total summary theming: background and border colors, plus a method that places a summary view
 * within its bounds using edge and fixed-column flags.
 */
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Theme {
	public interface ITotalSummaryCustomizer {
		Color BackgroundColor { get; }
		Color BorderColor { get; }
		void LocateSummaryViewInPanel(View summaryView, Rectangle summaryBounds, bool isFirst, bool isLast, bool isLeftFixedColumnBorder, bool isRightFixedColumnBorder);
	}
}
