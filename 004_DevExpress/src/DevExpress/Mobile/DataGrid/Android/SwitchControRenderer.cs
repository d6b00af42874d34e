/*
 * Extends the Android switch renderer to show SwitchControl's on and off captions and a dark
 * background under the Dark theme. These settings are applied only when the element changes;
 * property changes go straight to the base renderer.
 */
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Theme;
using Android.Views;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.SwitchControl), typeof(global::DevExpress.Mobile.DataGrid.Android.SwitchControRenderer))]

namespace DevExpress.Mobile.DataGrid.Android
{
    class SwitchControRenderer : SwitchRenderer
    {
        SwitchControl SwitchControl
        {
            get { return Element as SwitchControl; }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // For a plain Switch the cast gives null and nothing extra is applied.
            if (Control != null && SwitchControl != null)
            {
                // A null caption keeps the native default text.
                if (SwitchControl.TextOff != null)
                {
                    Control.TextOff = SwitchControl.TextOff;
                }
                if (SwitchControl.TextOn != null)
                {
                    Control.TextOn = SwitchControl.TextOn;
                }

                // RGB 33,33,33 is used only when the theme name is exactly Dark.
                if (ThemeManager.ThemeName == "Dark")
                {
                    Control.SetBackgroundColor(Color.FromRgb(33, 33, 33).ToAndroid());
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}
