/*
 * Shows a HyperlinkEdit as a native Android TextView filled with HTML. The TextView holds an
 * anchor whose target is the edit value and whose text is the display text, or plain display text
 * when no value is set. OnElementChanged creates the TextView once, and both it and
 * OnElementPropertyChanged rebuild the text through SetupHyperlink.
 */
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Text;
using Android.Text.Util;
using Android.Graphics;
using Android.Text.Method;
using Android.Util;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using DevExpress.Mobile.Core.Internal;
using System.ComponentModel;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(HyperlinkEdit), typeof(global::DevExpress.Mobile.Core.Android.HyperlinkEditRenderer))]

namespace DevExpress.Mobile.Core.Android
{
    class HyperlinkEditRenderer : ViewRenderer<HyperlinkEdit, TextView>
    {
        TextView control;

        protected override void OnElementChanged(ElementChangedEventArgs<HyperlinkEdit> e)
        {
            base.OnElementChanged(e);

            // Created only on the first call; later element swaps reuse the same TextView.
            if (control == null)
            {
                control = new TextView(this.Context);
                this.SetNativeControl(control);
            }

            if (e.NewElement != null)
                SetupHyperlink();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Other property changes leave the text unchanged.
            if (e.PropertyName == "EditValue" || e.PropertyName == "NullValue"
                || e.PropertyName == "Text" || e.PropertyName == "NullText")
            {
                SetupHyperlink();
            }
        }

        void SetupHyperlink()
        {
            control.Clickable = true;
            // LinkMovementMethod makes taps on the anchor span open it.
            control.MovementMethod = LinkMovementMethod.Instance;
            string link;
            if(Element.EditValue == null || Element.EditValue == Element.NullValue)
            {
                link = Element.DisplayText;            
            }
            else
            {
                // Example: EditValue "v" and DisplayText "d" give <a href='v'>d</a>.
                link = string.Format("<a href='{0}'>{1}</a>", Element.EditValue, Element.DisplayText);
            }

            
            // The Spannable buffer keeps the parsed spans clickable.
            control.SetText(global::Android.Text.Html.FromHtml(link), TextView.BufferType.Spannable);
        }
    }
}
