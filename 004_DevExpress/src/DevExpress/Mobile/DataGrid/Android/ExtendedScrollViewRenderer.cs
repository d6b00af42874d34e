/*
 * Bridges a grid scroll view to Android's native scroll view, converting offsets between device
 * points and pixels in both directions and passing touches to the shared gesture recognizer
 * service. When the parent grid enables pull-to-refresh, OnTouchEvent and OverScrollBy share three
 * flags. OnTouchEvent records the last action and resets the bar on release. OverScrollBy, during
 * a Move at the top, shows the refresh view and grows its Progress until it reaches 100.
 * OnElementChanged must run first, since it registers this renderer with the element and reads the
 * pull-to-refresh setting.
 */
using System;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.Internal.ExtendedScrollView), typeof(global::DevExpress.Mobile.DataGrid.Android.ExtendedScrollViewRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class ExtendedScrollViewRenderer : ScrollViewRenderer, INativeScrollView {
		/// <summary>
		/// Last touch action seen by OnTouchEvent; OverScrollBy drives the refresh bar only while
		/// this is Move.
		/// </summary>
		MotionEventActions lastEvent;
		bool refreshing = false;
		bool barIsShown = false;
		/// <summary>
		/// Copied from the parent grid's IsPullToRefreshEnabled when the element is attached; all
		/// pull-to-refresh logic is skipped while false.
		/// </summary>
		bool isRefreshData = false;
		public Xamarin.Forms.Point Offset {
			get {
				ExtendedScrollView view = Element as ExtendedScrollView;
				if(view != null)
					return view.Offset;
				return Xamarin.Forms.Point.Zero;
			}
		}
		void INativeScrollView.ScrollTo(Xamarin.Forms.Point offset, bool animated) {
			// Offsets arrive in device points and are converted to pixels, with the fraction
			// truncated by the cast.
			int x = (int)DXAndroidUtils.DevicePointsToPixel(this, offset.X);
			int y = (int)DXAndroidUtils.DevicePointsToPixel(this, offset.Y);
			if(animated) SmoothScrollTo(x, y);
			else ScrollTo(x, y);
		}
		protected override void OnScrollChanged(int l, int t, int oldl, int oldt) {
			// Unchanged positions are ignored, so the element only hears of real movement.
			if(l == oldl && t == oldt) return;
			base.OnScrollChanged(l, t, oldl, oldt);
			var view = Element as IExtendedScrollView;
			if(view != null) {
				view.SetOffset(new Xamarin.Forms.Point(DXAndroidUtils.PixelToDevicePoints(this, l), DXAndroidUtils.PixelToDevicePoints(this, t)));
			}
		}
		public override bool DispatchTouchEvent(MotionEvent e) {
			bool res;
			try {
				DroidGestureRecognizerService service = DevExpress.Mobile.Core.GlobalServices.Instance.GetService<DevExpress.Mobile.Core.IGestureRecognizerService>() as DroidGestureRecognizerService;
				// If the service does not consume the event, and the SDK level is above 16 and the
				// view is at or above the top, OnTouchEvent also sees it, so pull-to-refresh state
				// updates before normal dispatch.
				if(service != null && service.OnTouch(this, e) == false) {
					if((int)global::Android.OS.Build.VERSION.SdkInt > 16)
						if(Offset.Y <= 0)
							OnTouchEvent(e);
				}
				res = base.DispatchTouchEvent(e);
			} catch { res = false; }
			return res;
		}
		protected override bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			var view = Element as ExtendedScrollView;
			if(view != null && view.PreventAndroidScrolling) return true;
			double newScrollValue = DXAndroidUtils.PixelToDevicePoints(this, deltaY + scrollY);
			if (isRefreshData && lastEvent == MotionEventActions.Move && scrollY <= 0) {
				// Before the bar appears, upward deltas are zeroed, so only a downward pull can
				// open it.
				if (!barIsShown && deltaY <= 0)
					deltaY = 0;
				if ((newScrollValue <= 0 || barIsShown) && !refreshing) {
					barIsShown = true;
					var pullToRefreshView = GetView<Internal.PullToRefreshView>();
					pullToRefreshView.Visibility = true;
					// Pulled distance in points maps one to one onto progress: at Progress 90, a
					// deltaY converting to -12 points gives 102, which crosses 100 and sets
					// refreshing.
					int dragingPercent = (int)DXAndroidUtils.PixelToDevicePoints(this, deltaY);
					if (pullToRefreshView.Progress - dragingPercent >= 100) {
						refreshing = true;
						var view1 = Element as IExtendedScrollView;
						if (view1 != null) {
							view1.SetOffset(new Xamarin.Forms.Point(
							       DXAndroidUtils.PixelToDevicePoints(this, 0),
							       DXAndroidUtils.PixelToDevicePoints(this, 1)));
						}
					}
					pullToRefreshView.Progress = pullToRefreshView.Progress - dragingPercent;
					// Returning false skips the base overscroll while the bar is being pulled.
					return false;
				}
			}
			return base.OverScrollBy(deltaX, deltaY, scrollX, scrollY,scrollRangeX, scrollRangeY, maxOverScrollX, maxOverScrollY, isTouchEvent);
		}
		public override bool OnTouchEvent(MotionEvent e) {
			lastEvent = e.Action;
			DroidGestureRecognizerService service = DevExpress.Mobile.Core.GlobalServices.Instance.GetService<DevExpress.Mobile.Core.IGestureRecognizerService>() as DroidGestureRecognizerService;
			// Any non-Move action ends a pull: an unfinished pull hides the bar and resets
			// Progress, while a completed one only clears the flags and leaves the refresh view as
			// it is.
			if (isRefreshData && lastEvent != MotionEventActions.Move) {
				if(!refreshing && barIsShown)
					HideBar();
				else {
					barIsShown = false;
					refreshing = false;
				}
			}
			if(service != null) {
				// The base handler runs only when the service does not handle the event.
				return service.OnTouch(this, e) || base.OnTouchEvent(e);
			} else { 
				return base.OnTouchEvent(e);
			}
		}
		protected override void OnElementChanged(VisualElementChangedEventArgs e) {
			base.OnElementChanged(e);
			var oldScrollView = e.OldElement as IExtendedScrollView;
			if(oldScrollView != null) {
				oldScrollView.RegisterNativeScrollView(null);
			}
			var newScrollView = e.NewElement as IExtendedScrollView;
			if(newScrollView != null) {
				newScrollView.RegisterNativeScrollView(this);
			}
			if (newScrollView != null && ((ExtendedScrollView)newScrollView).Parent is GridControl) {
				isRefreshData = ((GridControl)((ExtendedScrollView)newScrollView).Parent).IsPullToRefreshEnabled;
			}
		}
		/// <summary>
		/// Expects the element's parent to be a GridControl (the cast throws otherwise) and returns
		/// its first child of type T, or null when none matches.
		/// </summary>
		T GetView<T>() where T : Xamarin.Forms.View {
			var grid = (GridControl)this.Element.Parent;
			for (int i = 0; i < grid.Children.Count; i++) {
				if (grid.Children[i] is T)
					return (T)grid.Children[i];
			}
			return null;
		}
		void HideBar() {
			var pullToRefreshView = GetView<Internal.PullToRefreshView>();
			pullToRefreshView.Progress = 0;
			pullToRefreshView.Visibility = false;
			this.barIsShown = false;
		}
	}
}
