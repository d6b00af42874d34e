/*
 * Provides the Android side of PullToRefreshView. When an element first attaches, the renderer
 * builds an AndroidPullToRefreshControl, a horizontal layout that holds one thin horizontal
 * progress bar. After that it forwards the element's Progress, Visibility and BarColor changes to
 * the control. Setting BarColor rebuilds the bar's drawable, while Progress only moves the bar.
 * The control starts invisible and shows only once the element reports Visibility as true.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms.Platform.Android;
using ProgressBar = Android.Widget.ProgressBar;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(PullToRefreshView), typeof(global::DevExpress.Mobile.DataGrid.Android.AndroidPullToRefreshViewRenderer))]

namespace DevExpress.Mobile.DataGrid.Android
{
    class AndroidPullToRefreshControl : LinearLayout
    {
        int progress;
        Xamarin.Forms.Color barColor;
        ProgressBar progressBar;

        public int Progress      
        {
            get { return progress; }
            set
            {
                progress = value;
                progressBar.Progress = progress;
            }
        }

        public Xamarin.Forms.Color BarColor
        {
            get { return barColor; }
            set
            {
                barColor = value;
                SetBar();
            }
        }

        public AndroidPullToRefreshControl(Context context)
            : base(context)
        {
            Visibility = ViewStates.Invisible;

            progressBar = new ProgressBar(Context, null, global::Android.Resource.Attribute.ProgressBarStyleHorizontal)
                              {
                                  LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent, 100)
                              };
            // The Progress setter writes to progressBar, so this line can run only after the bar
            // is created above.
            Progress = 0;
            // Runs with the default color first; the renderer's BarColor initializer calls SetBar
            // again right after construction.
            SetBar();
            AddView(progressBar);
        }

        public void SetBar()
        {
            // Eight values give an x and y radius of 5 pixels for each of the four corners.
            var shape = new ShapeDrawable(new RoundRectShape(new float[] { 5, 5, 5, 5, 5, 5, 5, 5 }, null, null));

            shape.Paint.Color = BarColor.ToAndroid();

            // Converts 4 density-independent pixels to pixels, rounded to nearest: at density 2.0,
            // (int)(8 + 0.5) = 8.
            var height = (int) (Context.Resources.DisplayMetrics.Density*4 + 0.5f);

            // The ProgressBar sets the clip level from Progress, so only that share of the colored
            // shape is drawn.
            var progressDrawable = new ClipDrawable(shape, GravityFlags.Center, ClipDrawableOrientation.Horizontal);
            
            progressBar.ProgressDrawable = progressDrawable;
            progressBar.LayoutParameters.Height = height;
        }
    }

    class AndroidPullToRefreshViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<PullToRefreshView, AndroidPullToRefreshControl>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<PullToRefreshView> e)
        {
            base.OnElementChanged(e);

            // The native control is built only on first attachment; a re-targeted or detached
            // renderer keeps whatever control it already has.
            if (e.OldElement != null || e.NewElement == null) return;

            var control = new AndroidPullToRefreshControl(Context) {BarColor = e.NewElement.BarColor};
            SetNativeControl(control);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Property names are matched as plain strings, so a renamed property stops being
            // forwarded.
            if (e.PropertyName == "Progress")
                Control.Progress = Element.Progress;

            // Visibility is a bool here; false maps to Invisible, which keeps the bar's layout
            // space rather than removing it.
            if (e.PropertyName == "Visibility")
                Control.Visibility = Element.Visibility ? ViewStates.Visible : ViewStates.Invisible;

            if (e.PropertyName == "BarColor")
                Control.BarColor = Element.BarColor;
        }
    }
}
