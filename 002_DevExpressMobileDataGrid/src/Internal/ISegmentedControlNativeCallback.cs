/*
 * Callback reporting that the segmented button at a given index changed a property.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface ISegmentedControlNativeCallback {
        void NotifyButtonPropertyChanged(SegmentedButton button, int buttonIndex);
    }
}
