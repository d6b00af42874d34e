/*
 * Renders swipe buttons and hands finger-lift touches to the Android gesture recognizer service.
 */
using System;

using Android.Views;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.Core;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.SwipeButton), typeof(global::DevExpress.Mobile.DataGrid.Android.SwipeButtonRenderer))]

namespace DevExpress.Mobile.DataGrid.Android
{
    internal class SwipeButtonRenderer : VisualElementRenderer<SwipeButton>
    {
        public override  bool DispatchTouchEvent(MotionEvent e)
        {
            // Only Up events are forwarded; down and move events are swallowed without being
            // passed on.
            if (e.Action == MotionEventActions.Up)
            {
                DroidGestureRecognizerService service = GlobalServices.Instance.GetService<IGestureRecognizerService>() as DroidGestureRecognizerService;
                if (service != null)
                {
                    service.OnTouch(this, e);
                }
            }
            // Returning true without calling the base consumes every touch, so child views never
            // receive one.
            return true;
        }
    }
}
