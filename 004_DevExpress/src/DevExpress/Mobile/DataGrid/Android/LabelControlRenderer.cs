/*
 * Renders a grid label on Android, taking its text from LabelText and applying font, color, size,
 * underline and strikeout changes directly to the native TextView. Property changes are routed by
 * name, and only names not handled here reach the base renderer.
 */
using DevExpress.Mobile.DataGrid.Internal;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.LabelControl), typeof(global::DevExpress.Mobile.DataGrid.Android.LabelControlRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class LabelControlRenderer : LabelRenderer {
		#region override
		LabelControl LabelControl { get { return (LabelControl)Element; } }
		protected override void OnElementChanged(ElementChangedEventArgs<Label> e) {
			base.OnElementChanged(e);
			UpdateLabelText();
			UpdateFlags();
		}
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			// Because handled names stop here, the base renderer never sees Font, TextColor,
			// FontSize and the other listed properties.
			if(e.PropertyName == "Font" || e.PropertyName == "FontAttributes")
				UpdateLabelAppearance();
			else
				if(e.PropertyName == "TextColor")
					UpdateTextColor();
				else
					if(e.PropertyName == "LabelText")
						UpdateLabelText();
					else
						if(e.PropertyName == "FontSize")
							UpdateTextSize();
						else if(e.PropertyName == "FontUnderline" || e.PropertyName == "FontStrikeout")
							UpdateFlags();
						else
							base.OnElementPropertyChanged(sender, e);
		}
		#endregion
		protected void UpdateLabelAppearance() {
			string text = (Element as LabelControl).LabelText;
			ThemeFontAttributes fa = new ThemeFontAttributes(Element.FontFamily, Element.FontSize, Element.FontAttributes, Element.TextColor);
			// FormattedText wins when set; otherwise LabelText is converted to a formatted string
			// so the font attributes apply to it.
			FormattedString notNullText = Element.FormattedText ?? text;
			Control.TextFormatted = notNullText.ToAttributed(fa.FontObject, Element.TextColor, Control);
		}
		protected void UpdateTextColor() {
			Control.SetTextColor(Element.TextColor.ToAndroid());
		}
		protected void UpdateTextSize() {
			// Size is applied in points, not density-independent pixels.
			Control.SetTextSize(global::Android.Util.ComplexUnitType.Pt, (float) Element.FontSize);
		}
		protected void UpdateLabelText() {
			Control.Text = (Element as LabelControl).LabelText;
		}
		void UpdateFlags() {
			// Each flag changes only when the element's setting differs from the current paint
			// flags, and other paint flags are left untouched.
			if(LabelControl.FontUnderline != ((Control.PaintFlags & PaintFlags.UnderlineText) != 0)) {
				if(LabelControl.FontUnderline)
					Control.PaintFlags |= PaintFlags.UnderlineText;
				else
				 Control.PaintFlags &= ~PaintFlags.UnderlineText;
			}
			if(LabelControl.FontStrikeout != ((Control.PaintFlags & PaintFlags.StrikeThruText) != 0)) {
				if(LabelControl.FontStrikeout)
					Control.PaintFlags |= PaintFlags.StrikeThruText;
				else
					Control.PaintFlags &= ~PaintFlags.StrikeThruText;
			}
		}
	}
}
