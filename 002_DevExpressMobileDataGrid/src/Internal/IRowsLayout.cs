/*
 * Lays row containers into a content view, with a content size, batch open and commit calls, a
 * lock flag and Clear.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IRowsLayout {
		bool IsLocked { get; }
		View ContentView { get; }
		Size ContentSize { get; set; }
		void OpenBatch();
		void CommitBatch();
		void LayoutRow(VirtualRowContainer row, Rectangle rect);
		void Clear();
    }
}
