/*
 * Receives row content notifications: invalidated (with two cache-drop flags), arranged, and
 * updated.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IRowContentProviderDelegate {
		void ContentInvalidated(bool hardDropCaches, bool softDropCaches);
		void ContentArranged();
        void ContentUpdated();
	}
}
