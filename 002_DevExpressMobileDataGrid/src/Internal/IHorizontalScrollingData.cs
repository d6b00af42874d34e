/*
 * Read-only inputs for horizontal scrolling: the offset, the visible row width, and the auto-width
 * and virtualization flags.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IHorizontalScrollingData {
		double HorizontalScrollOffset { get; }
		double VisibleRowWidth { get; }
		bool ColumnsAutoWidth { get; }
		bool AllowHorizontalScrollingVirtualization { get; }
	}
}
