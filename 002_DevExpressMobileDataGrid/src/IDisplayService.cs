/*
 * Contract for converting an integer size into a native size value.
 */
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Services;

namespace DevExpress.Mobile.DataGrid {
    public interface IDisplayService {
        int ConvertToNativeSize(int value);
    }
}
