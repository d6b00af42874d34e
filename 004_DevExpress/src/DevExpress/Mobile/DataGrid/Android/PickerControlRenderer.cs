/*
 * Renders a grid picker as a single-line native text field with no padding, whose gravity follows
 * the element's horizontal alignment. Background, text color, font and size are reapplied when
 * ShowHint, Font, FontColor or BackgroundColor change. Any other property change only refreshes
 * the hint color, which is the original or transparent depending on ShowHint.
 */
using DevExpress.Mobile.DataGrid.Internal;
using Android.Content.Res;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.OS;
using Android.Util;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(PickerControl), typeof(global::DevExpress.Mobile.DataGrid.Android.PickerControlRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class PickerControlRenderer : PickerRenderer {
		/// <summary>
		/// Captured from the native control on first use, so showing the hint again restores its
		/// original colors.
		/// </summary>
		ColorStateList hintTextColors;
		PickerControl PickerControlElement {
			get {
				return Element as PickerControl;
			}
		}
		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e) {
			base.OnElementChanged(e);
			Control.SetSingleLine(true);
			Control.SetPadding(0, 0, 0, 0);
			UpdateGravity();
			// Forced to FillAndExpand only after gravity was computed, so gravity keeps the
			// alignment the element had before.
			PickerControlElement.HorizontalOptions = LayoutOptions.FillAndExpand;
			UpdateTextColor();
		}
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			if(e.PropertyName == "ShowHint" || e.PropertyName == "Font" ||
				e.PropertyName == "FontColor" || e.PropertyName == "BackgroundColor") {
				UpdateTextColor();
			}
			else
				UpdateHintTextColor();
		}
		void UpdateTextColor() {
			if(hintTextColors == null)
				hintTextColors = Control.HintTextColors;
			Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
			Control.SetTextColor(PickerControlElement.FontColor.ToAndroid());
			Control.SetTypeface(PickerControlElement.Font.ToTypeface(), PickerControlElement.Font.ToTypeface().Style);
			Control.SetTextSize(ComplexUnitType.Dip, (float)PickerControlElement.Font.FontSize);
			UpdateHintTextColor();
		}
		void UpdateHintTextColor() {
			if(PickerControlElement.ShowHint)
				Control.SetHintTextColor(hintTextColors);
			else
				Control.SetHintTextColor(Color.Transparent.ToAndroid());
		}
		void UpdateGravity() {
			Control.TextAlignment = global::Android.Views.TextAlignment.Gravity;
			GravityFlags flag = GravityFlags.CenterHorizontal;
			// Start and Fill align left, End aligns right, and Center stays centered; text is
			// always centered vertically.
			if(PickerControlElement.HorizontalOptions.Alignment == LayoutAlignment.Start || 
				PickerControlElement.HorizontalOptions.Alignment == LayoutAlignment.Fill)
				flag = GravityFlags.Left;
			else if(PickerControlElement.HorizontalOptions.Alignment == LayoutAlignment.End)
				flag = GravityFlags.Right;
			Control.Gravity = flag | GravityFlags.CenterVertical;
		}
	}
}
