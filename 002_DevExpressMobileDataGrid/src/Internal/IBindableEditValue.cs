/*
 * Lets an editor bind its edit value to a path on a given binding context.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	public interface IBindableEditValue {
		void CreateEditValueBinding(string bindingPath, object bindingContext);
	}
}
