/*
 * Paints a box's native background as a solid color or, when a distinct second color is set, as a
 * left-to-right two-stop gradient. The background is rebuilt on attach and whenever Color,
 * BackgroundColor or Color2 changes.
 */
using DevExpress.Mobile.DataGrid.Internal;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.GradientBoxView), typeof(global::DevExpress.Mobile.DataGrid.Android.GradientBoxViewRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class GradientBoxViewRenderer : VisualElementRenderer<GradientBoxView> {
		public GradientBoxViewRenderer() {
			this.AutoPackage = false;
		}
		protected override void OnElementChanged(ElementChangedEventArgs<GradientBoxView> e) {
			base.OnElementChanged(e);
			UpdateBackground();
		}
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			if(e.PropertyName == BoxView.ColorProperty.PropertyName ||
				e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName ||
				e.PropertyName == "Color2") {
				UpdateBackground();
			}
		}
		void UpdateBackground() {
			// A solid fill is used when Color2 is empty or equals Color; a default color falls
			// back to transparent in both branches.
			if(DevExpress.Utils.DXColor.IsEmpty(Element.Color2) || Element.Color == Element.Color2) {
				this.SetBackgroundColor(Element.Color.ToAndroid(Color.Transparent));
			} else {
				this.SetBackgroundDrawable(new GradientDrawable(GradientDrawable.Orientation.LeftRight, new int[] { Element.Color.ToAndroid(Color.Transparent).ToArgb(), Element.Color2.ToAndroid(Color.Transparent).ToArgb() }));
			}
		}
	}
}
