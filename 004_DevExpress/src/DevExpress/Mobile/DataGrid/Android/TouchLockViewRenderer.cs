/*
 * Box renderer that reports every touch event as handled, so none is passed up to its parent
 * views.
 */
using Android.Views;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid.Android
{
    class TouchLockViewRenderer : BoxRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            // Adds nothing beyond the base setup.
            base.OnElementChanged(e);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
    }
}
