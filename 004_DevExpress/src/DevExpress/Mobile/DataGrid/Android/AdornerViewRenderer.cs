/*
 * Android renderer for AdornerView, registered through the assembly attribute; it reports touches
 * as handled only while an element is attached and not InputTransparent.
 */
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms.Platform.Android;
using View = Xamarin.Forms.View;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(AdornerView), typeof(global::DevExpress.Mobile.DataGrid.Android.AdornerViewRenderer))]

namespace DevExpress.Mobile.DataGrid.Android
{
  class AdornerViewRenderer : VisualElementRenderer<View>
  {
    public override bool OnTouchEvent(global::Android.Views.MotionEvent e)
    {
      return Element != null && !Element.InputTransparent;
    }
  }
}
