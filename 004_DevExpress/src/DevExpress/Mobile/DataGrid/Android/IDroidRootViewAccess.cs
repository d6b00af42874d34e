/*
 * Exposes an implementing object's Android root view through one read-only property.
 */
using Android.Views;

namespace DevExpress.Mobile.DataGrid.Android
{
    public interface IDroidRootViewAccess
    {
        global::Android.Views.View RootView { get; }
    }
}
