/*
 * Renders a VirtualRowContainer on Android and links it to its shared element through
 * NativeElement, so the element can hide or show the native view.
 */
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Views;
using DevExpress.Mobile.DataGrid.Internal;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(VirtualRowContainer), typeof(global::DevExpress.Mobile.DataGrid.Android.RowContainerRenderer))]

namespace DevExpress.Mobile.DataGrid.Android
{
    internal class RowContainerRenderer : VisualElementRenderer<Layout<Xamarin.Forms.View>>, IVirtualRowContainerNativeElement
    {
        #region IVirtualRowContainerNativeElement

        /// <summary>
        /// Hiding uses Invisible, not Gone, so the row keeps its layout space; any state other than
        /// Visible reads as hidden.
        /// </summary>
        bool IVirtualRowContainerNativeElement.IsHidden
        {
            get { return Visibility != ViewStates.Visible; }
            set { Visibility = value ? ViewStates.Invisible : ViewStates.Visible; }
        }

        #endregion
        protected override void OnElementChanged(ElementChangedEventArgs<Layout<Xamarin.Forms.View>> e)
        {
            base.OnElementChanged(e);
            // The old element is unlinked only if it still points at this renderer, so a link
            // already taken by another renderer stays intact.
            if (e.NewElement != e.OldElement)
            {
                IVirtualRowContainerNativeAccess nativeAccess = e.OldElement as IVirtualRowContainerNativeAccess;
                if (nativeAccess != null && nativeAccess.NativeElement == this)
                {
                    nativeAccess.NativeElement = null;
                }
                nativeAccess = e.NewElement as IVirtualRowContainerNativeAccess;
                if (nativeAccess != null)
                {
                    nativeAccess.NativeElement = this;
                }
            }
        }
    }
}
