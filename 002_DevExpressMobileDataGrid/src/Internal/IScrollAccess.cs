/*
 * Scrolls asynchronously to an x and y position, optionally animated.
 */
using System.Threading.Tasks;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IScrollAccess {
        Task ScrollToAsync(double x, double y , bool animated);
    }
}
