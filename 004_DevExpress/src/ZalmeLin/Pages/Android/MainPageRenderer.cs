/*
 * Adjusts touch interception for the Forms master-detail page on Android. On a tablet held in
 * landscape it never intercepts, leaving touches to the child views; otherwise the base decision
 * stands.
 */
using Android.App;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Support.V4.View;
using Android.Graphics;
using Android.Content;
using Android.Views;

namespace ZalmeLin.Pages.Android
{
    class MainPageRenderer : Xamarin.Forms.Platform.Android.MasterDetailRenderer
    {
        public override bool OnInterceptTouchEvent(global::Android.Views.MotionEvent ev)
        {
            bool b = base.OnInterceptTouchEvent(ev);
            if (Element == null)
                return b;

            // Orientation is read from the application's current configuration on every event, so
            // rotation takes effect immediately.
            if (Device.Idiom == TargetIdiom.Tablet && IsInLandscape())
                b = false;

            return b;
        }
        internal bool IsInLandscape()
        {
            return global::Android.App.Application.Context.Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Landscape;
        }
    }
}
