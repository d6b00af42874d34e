/*
 * Gives layout code read and write access to an element's bounds rectangle.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface ILayoutAccess {
		Rectangle Bounds { get; set; }
    }
}
