/*
 * Connects the Xamarin.Forms plot view to the native Android OxyPlot view. The assembly attribute
 * registers the renderer, and the static constructor runs Init before any instance exists.
 * OnElementChanged builds the native control once an element is attached, and
 * OnElementPropertyChanged forwards later Model and background changes to it.
 */
using System.ComponentModel;
using OxyPlot;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::OxyPlot.Xamarin.Forms.PlotView), typeof(global::OxyPlot.Xamarin.Forms.Platform.Android.PlotViewRenderer))]

namespace OxyPlot.Xamarin.Forms.Platform.Android
{
    using global::Xamarin.Forms;

    using global::Xamarin.Forms.Platform.Android;

    class PlotViewRenderer : ViewRenderer<PlotView, OxyPlot.Xamarin.Android.PlotView>
    {
        static PlotViewRenderer()
        {
            Init();
        }

        public PlotViewRenderer()
        {
        }

        /// <summary>
        /// Sets the static font scale used by plot models to the display density, so on a density
        /// 2.0 screen text is drawn at twice its nominal size; MainActivity also calls this at
        /// startup.
        /// </summary>
        public new static void Init()
        {
            PlotView.IsRendererInitialized = true;

            // Initialize the renderer
            global::OxyPlot.BaseModel.FontScale = global::Android.App.Application.Context.Resources.DisplayMetrics.Density;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<PlotView> e)
        {
            base.OnElementChanged(e);

            // The native view is built only when the renderer goes from having no element to
            // having one; all other cases return early.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            var nativeview = new OxyPlot.Xamarin.Android.PlotView(Context) { DrawMask = Element.DrawMask, Model = Element.Model };

            nativeview.SetBackgroundColor(Element.BackgroundColor.ToAndroid());

            SetNativeControl(nativeview);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Element == null || Control == null)
            {
                return;
            }

            // Only Model and background colour are forwarded here; DrawMask is copied just once,
            // when the native view is created.
            if (e.PropertyName == PlotView.ModelProperty.PropertyName)
            {
                Control.Model = Element.Model;
            }

            if (e.PropertyName == (VisualElement.BackgroundColorProperty).PropertyName)
            {
                Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
            }
        }
    }
}
