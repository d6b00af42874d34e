/*
 * Creates a view; the flag tells whether it is needed for editing.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid {
	public interface ITemplateEditor {
		View CreateView(bool isEditor);
	}
}
