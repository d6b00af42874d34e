/*
 * Draws a tappable check box as a single theme-supplied image whose picture follows IsChecked.
 * Each tap flips the value in normal mode, or cycles true, false, null, true with IsThreeState.
 * Every change of IsChecked, whether from a tap, a binding or code, goes through the
 * bindable-property callback, which swaps the image and raises CheckedChanged. Setting IsReadOnly
 * through its property removes the tap recognizer and makes the view input-transparent.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	using System;
    using System.Collections.Generic;
    using System.Linq;
	using DevExpress.Mobile.Core;
    using Xamarin.Forms;
    using DevExpress.Mobile.DataGrid.Theme;

    public class CheckEdit : ContentView {
        private static readonly bool defaultIsCheckedValue = false;
        /// <summary>
        /// IsChecked is bool? so it can hold the third, unassigned state; it starts as false.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindingUtils.CreateProperty<CheckEdit, bool?>(p => p.IsChecked, defaultIsCheckedValue, OnIsCheckedChanged);
        public static readonly BindableProperty IsThreeStateProperty = BindingUtils.CreateProperty<CheckEdit, bool>(p => p.IsThreeState, false, OnIsThreeStateChanged);
		public static readonly BindableProperty IsReadOnlyProperty = BindingUtils.CreateProperty<CheckEdit, bool>(p => p.IsReadOnly, false, OnIsReadOnlyChanged);
		public bool? IsChecked {
			get { return (bool?)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		public bool IsThreeState {
			get { return (bool)GetValue(IsThreeStateProperty); }
			set { SetValue(IsThreeStateProperty, value); }
		}

		public bool IsReadOnly {
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { 
				SetValue(IsReadOnlyProperty, value);
				// Tap handling is switched here in the CLR setter, not in OnIsReadOnlyChanged,
				// which does nothing, so a value set through SetValue or a binding on
				// IsReadOnlyProperty leaves tap handling as it was.
				UpdateTapHandling(!value);
			}
		}

		private Image contentImage;
        private TapGestureRecognizer tapRecognizer;
        private static void OnIsCheckedChanged(BindableObject obj, bool? oldValue, bool? newValue) {
			((CheckEdit)obj).OnIsCheckedChanged(oldValue, newValue);
		}
		private static void OnIsThreeStateChanged(BindableObject obj, bool oldValue, bool newValue) {
			((CheckEdit)obj).OnIsThreeStateChanged(oldValue, newValue);
		}
		private static void OnIsReadOnlyChanged(BindableObject obj, bool oldValue, bool newValue) {
			((CheckEdit)obj).OnIsReadOnlyChanged(oldValue, newValue);
		}

		public CheckEdit() {
			// The image must exist before any IsChecked change, because the change callback writes
			// to contentImage.
			CreateInternalImage();
            tapRecognizer = new TapGestureRecognizer();
            tapRecognizer.Tapped += TapInside;
            GestureRecognizers.Add(tapRecognizer);
        }
        #region Internal
        internal void SetImageHorizontalLayout(LayoutOptions horizontalLayout) {
            contentImage.HorizontalOptions = horizontalLayout;
        }
        #endregion

        #region Private
        private void TapInside(object sender, EventArgs e) {
            if (IsReadOnly)
                return;
			// Two-state mode flips the value and reads IsChecked.Value, so it relies on IsChecked
			// not being null here.
			if(!IsThreeState) {
				IsChecked = !IsChecked.Value;
			} else if(IsChecked != null) {
                if (IsChecked.Value)
                    IsChecked = false;
                else
                    IsChecked = null;
			} else {
			    IsChecked = true;
			}
		}
		private void OnIsCheckedChanged(bool? oldValue, bool? newValue) {
			UpdateInternalIcon();
            RaiseCheckedChanged();
		}
		private void OnIsThreeStateChanged(bool oldValue, bool newValue) {
			// Leaving three-state mode turns a null value into false, so the two-state tap path
			// does not meet an earlier null.
			if(!newValue) {
				if(!IsChecked.HasValue) {
					IsChecked = defaultIsCheckedValue;
				}
			}
		}
		private void OnIsReadOnlyChanged(bool oldValue, bool newValue) {
		}
		#endregion
        #region Private
		private void RaiseCheckedChanged() {
			if(CheckedChanged != null) {
				CheckedChanged(this, EventArgs.Empty);
			}
		}
        #endregion

        #region Private
        private void UpdateInternalIcon() {
            contentImage.Source = CheckEditIconHelper.GetImageSource(IsChecked);
        }
        private void CreateInternalImage() {
            contentImage = new Image();
            contentImage.Source = CheckEditIconHelper.GetImageSource(IsChecked);
			contentImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
			contentImage.VerticalOptions = LayoutOptions.CenterAndExpand;
			Content = contentImage;
        }
        EventHandler CheckedChanged;

		void UpdateTapHandling(bool handleTaps) {
			// Unsubscribing and removing first means repeated calls never attach TapInside twice
			// or add the recognizer twice; InputTransparent also stops the view from taking
			// touches while read-only.
			InputTransparent = !handleTaps;
			tapRecognizer.Tapped -= TapInside;
			if(GestureRecognizers.Contains(tapRecognizer)) {
				GestureRecognizers.Remove(tapRecognizer);
			}
			if(handleTaps) {
				tapRecognizer.Tapped += TapInside;
				if(!GestureRecognizers.Contains(tapRecognizer)) {
					GestureRecognizers.Add(tapRecognizer);
				}
			}
		}
        #endregion
    }
}
