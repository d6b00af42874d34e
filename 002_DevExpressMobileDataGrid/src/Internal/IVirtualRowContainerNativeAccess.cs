/*
 * Links a virtual row container to a native element whose only member is a settable hidden flag.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IVirtualRowContainerNativeAccess {
        IVirtualRowContainerNativeElement NativeElement { get; set; }
    }

    public interface IVirtualRowContainerNativeElement {
        bool IsHidden { get; set; }
    }
}
