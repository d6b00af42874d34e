/*
 * Adapts Android gesture detector callbacks to a DroidGestureRecognizerService. One listener
 * handles taps, presses, flings, scrolls and raw touches, and the other handles pinch scaling;
 * both forward to their owner. The tap listener keeps a long-press flag so that a single-tap-up
 * arriving after a long press is not reported to the owner as a tap.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DevExpress.Mobile.DataGrid.Internal;
using Java.Lang;
using Android.Graphics;

namespace DevExpress.Mobile.DataGrid.Android {
	class CustomSimpleOnGestureListener : GestureDetector.SimpleOnGestureListener, View.IOnTouchListener {
		readonly DroidGestureRecognizerService owner;
		/// <summary>
		/// Set only by OnLongPress and cleared by every other callback except OnSingleTapUp and
		/// OnTouch, so it stays true from a long press until the next gesture starts with OnDown.
		/// </summary>
		bool lastGestureIsLongTap;
		public CustomSimpleOnGestureListener(DroidGestureRecognizerService owner) {
			this.owner = owner;
		}
		public override bool OnDoubleTap(MotionEvent e) {
			this.lastGestureIsLongTap = false;
			return ((owner.OnDoubleTap(e)));
		}
		public override  bool OnSingleTapUp(MotionEvent e) {			
			return (!this.lastGestureIsLongTap && owner.OnSingleTapUp(e));
		}
		public override bool OnDown(MotionEvent e) {
			this.lastGestureIsLongTap = false;
			return ((owner.OnDown(e)));
		}
		/// <summary>
		/// Raw touches go straight to the owner and leave the long-press flag untouched.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e) {
			return owner.OnTouch(v, e);
		}
		public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) {
			this.lastGestureIsLongTap = false;
			return owner.OnFling(e1, e2, velocityX, velocityY);
		}
		public override void OnLongPress(MotionEvent e) {
			this.lastGestureIsLongTap = true;
			owner.OnLongTap(e);
		}
		public override void OnShowPress(MotionEvent e) {
			this.lastGestureIsLongTap = false;
			base.OnShowPress(e);
		}
		public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) {
			this.lastGestureIsLongTap = false;
			// The owner's scroll result is discarded; the return value comes from the base
			// listener.
			this.owner.OnScroll(e1, e2, distanceX, distanceY);
			return base.OnScroll(e1, e2, distanceX, distanceY);
		}
		public override bool OnSingleTapConfirmed(MotionEvent e) {
			this.lastGestureIsLongTap = false;
			return base.OnSingleTapConfirmed(e);
		}
	}
	class CustomSimpleOnScaleGestureListener : ScaleGestureDetector.SimpleOnScaleGestureListener {
		readonly DroidGestureRecognizerService owner;
		public CustomSimpleOnScaleGestureListener(DroidGestureRecognizerService owner) {
			this.owner = owner;
		}
		public override bool OnScaleBegin(ScaleGestureDetector detector) {
			// The non-short-circuit | evaluates both sides, so the owner always sees the event
			// even when the base already returned true.
			return base.OnScaleBegin(detector) | this.owner.OnScaleBegin(detector);
		}
		public override bool OnScale(ScaleGestureDetector detector) {
			return base.OnScale(detector) | this.owner.OnScale(detector);
		}
		public override void OnScaleEnd(ScaleGestureDetector detector) {
			this.owner.OnScaleEnd(detector);
		}
	}
}
