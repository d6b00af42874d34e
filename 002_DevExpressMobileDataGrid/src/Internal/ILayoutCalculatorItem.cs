/*
 * Width-layout item with a settable width, a read-only minimum width and a settable actual width.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface ILayoutCalculatorItem {
		double Width { get; set; }
		double MinWidth { get; }
        double ActualWidth { get; set; }
    }
}
