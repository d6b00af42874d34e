using System.Collections.Generic;
using System.Linq;
using Android.Views;
using DevExpress.Mobile.Core;
using Xamarin.Forms;
using View = Android.Views.View;
using GestureState = DevExpress.Mobile.Core.GestureState;

namespace DevExpress.Mobile.DataGrid.Android {
	/// <summary>
	/// Recognizes gestures from the touches on a grid's native views: taps, long taps, double taps
	/// and flings through a GestureDetector, scaling through a ScaleGestureDetector, horizontal
	/// drags through HorizontelDragGestureCreator. Each gesture goes to the views registered for it
	/// under the touch, RegisterTop views first, with the touch point in the view's own units.
	/// </summary>
	class DroidGestureRecognizerService : IGestureRecognizerService {
		class Registration {
			public Xamarin.Forms.View View;
			public IGestureRecognizerDelegate Delegate;
			public Gesture Gestures;
		}
		readonly List<Registration> topRegistrations = new List<Registration>();
		readonly List<Registration> registrations = new List<Registration>();
		readonly Dictionary<View, GridControl> nativeGrids = new Dictionary<View, GridControl>();
		GestureDetector gestureDetector;
		ScaleGestureDetector scaleDetector;
		HorizontelDragGestureCreator dragCreator;
		CustomSimpleOnGestureListener listener;
		MotionEvent lastEvent;
		bool lastResult;
		View touchedView;

		#region IGestureRecognizerService
		public void Register(Xamarin.Forms.View view, IGestureRecognizerDelegate recognizerDelegate, Gesture gestures) {
			Unregister(view);
			registrations.Add(new Registration { View = view, Delegate = recognizerDelegate, Gestures = gestures });
		}
		public void RegisterTop(Xamarin.Forms.View view, IGestureRecognizerDelegate recognizerDelegate, Gesture gestures) {
			Unregister(view);
			topRegistrations.Add(new Registration { View = view, Delegate = recognizerDelegate, Gestures = gestures });
		}
		public void Unregister(Xamarin.Forms.View view) {
			topRegistrations.RemoveAll(r => r.View == view);
			registrations.RemoveAll(r => r.View == view);
		}
		#endregion

		/// <summary>
		/// The grid's renderer hands over its native view: the touches on it that no child takes come
		/// here through the touch listener.
		/// </summary>
		public void SetNativeGrid(GridControl grid, View nativeView) {
			if(listener == null) {
				listener = new CustomSimpleOnGestureListener(this);
				gestureDetector = new GestureDetector(nativeView.Context, listener);
				scaleDetector = new ScaleGestureDetector(nativeView.Context, new CustomSimpleOnScaleGestureListener(this));
				dragCreator = new HorizontelDragGestureCreator(this);
			}
			nativeGrids[nativeView] = grid;
			nativeView.SetOnTouchListener(listener);
		}
		/// <summary>
		/// A view's dispatch and its OnTouchEvent may both hand in the same event; it is recognized
		/// once.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e) {
			if(gestureDetector == null)
				return false;
			if(e == lastEvent)
				return lastResult;
			lastEvent = e;
			touchedView = v;
			dragCreator.OnTouch(e);
			bool handled = scaleDetector.OnTouchEvent(e);
			handled |= gestureDetector.OnTouchEvent(e);
			lastResult = handled;
			return handled;
		}
		/// <summary>
		/// A touch that starts on the grid's own view over a registered part (headers, summaries) is
		/// taken, so the rest of the gesture comes to the grid. On the rows' scroll view it is left to
		/// native scrolling.
		/// </summary>
		public bool OnDown(MotionEvent e) {
			if(!nativeGrids.ContainsKey(touchedView))
				return false;
			return Find(Gesture.Tap | Gesture.Scale | Gesture.SwipeLeft | Gesture.SwipeRight | Gesture.HorisontalDrag, e) != null;
		}
		public bool OnSingleTapUp(MotionEvent e) {
			return Send(Gesture.SingleTap, e, GestureState.Start, new TapGestureData());
		}
		public bool OnDoubleTap(MotionEvent e) {
			return Send(Gesture.DoubleTap, e, GestureState.Start, new TapGestureData());
		}
		public void OnLongTap(MotionEvent e) {
			Send(Gesture.LongTap, e, GestureState.Start, new TapGestureData());
		}
		/// <summary>
		/// A fling more sideways than up or down is a swipe: to the left for a negative velocity.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) {
			if(System.Math.Abs(velocityX) <= System.Math.Abs(velocityY))
				return false;
			return Send(velocityX < 0 ? Gesture.SwipeLeft : Gesture.SwipeRight, e1, GestureState.Start, new SwipeGestureData());
		}
		public void OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) {
			dragCreator.OnScroll(e1, e2, distanceX, distanceY);
		}
		public bool OnScaleBegin(ScaleGestureDetector detector) {
			return SendScale(detector, GestureState.Start);
		}
		public bool OnScale(ScaleGestureDetector detector) {
			return SendScale(detector, GestureState.SingleStepIteration);
		}
		public void OnScaleEnd(ScaleGestureDetector detector) {
			SendScale(detector, GestureState.End);
		}
		/// <summary>
		/// distanceX is the native scroll step (pixels, positive to the left); the drag reports the
		/// move in points, positive to the right.
		/// </summary>
		public void SendHorizontalDragGesture(MotionEvent e, float distanceX, GestureState state) {
			var data = new DragGestureData() { Distanse = -DXAndroidUtils.PixelToDevicePoints(touchedView, distanceX) };
			Send(Gesture.HorisontalDrag, e, state, data);
		}
		bool SendScale(ScaleGestureDetector detector, GestureState state) {
			MotionEvent e = MotionEvent.Obtain(0, 0, MotionEventActions.Move, detector.FocusX, detector.FocusY, 0);
			return Send(Gesture.Scale, e, state, new ScaleGestureData() { Scale = detector.ScaleFactor });
		}
		/// <summary>
		/// Offers the gesture to each view registered for it under the touch, top views first, until
		/// one handles it.
		/// </summary>
		bool Send(Gesture gesture, MotionEvent e, GestureState state, GestureData data) {
			Point point = ToScreenPoints(touchedView, e);
			foreach(Registration registration in RegistrationsAt(gesture, point)) {
				Rectangle bounds = ScreenBounds(registration.View);
				data.State = state;
				data.AffectedView = registration.View;
				data.Location = new Point(point.X - bounds.X, point.Y - bounds.Y);
				if(registration.Delegate.GestureRecognized(gesture, data))
					return true;
			}
			return false;
		}
		Registration Find(Gesture gestures, MotionEvent e) {
			return RegistrationsAt(gestures, ToScreenPoints(touchedView, e)).FirstOrDefault();
		}
		/// <summary>
		/// The views of the touched grid registered for the gesture whose bounds hold the point.
		/// </summary>
		IEnumerable<Registration> RegistrationsAt(Gesture gestures, Point point) {
			GridControl grid = FindGrid(touchedView);
			if(grid == null)
				yield break;
			foreach(Registration registration in new List<Registration>(topRegistrations).Concat(registrations)) {
				if((registration.Gestures & gestures) != 0 && IsShownIn(registration.View, grid) && ScreenBounds(registration.View).Contains(point))
					yield return registration;
			}
		}
		GridControl FindGrid(View view) {
			for(View v = view; v != null; v = v.Parent) {
				GridControl grid;
				if(nativeGrids.TryGetValue(v, out grid))
					return grid;
			}
			return null;
		}
		static bool IsShownIn(Xamarin.Forms.View view, GridControl grid) {
			for(Element e = view; e != null; e = e.Parent) {
				var visual = e as VisualElement;
				if(visual != null && !visual.IsVisible)
					return false;
				if(e == grid)
					return true;
			}
			return false;
		}
		/// <summary>
		/// The touch point on the screen, in points: the native view's place in its parents (less
		/// their scrolling) plus the event's point in the view.
		/// </summary>
		static Point ToScreenPoints(View view, MotionEvent e) {
			double x = e.GetX(), y = e.GetY();
			for(View v = view; v.Parent != null; v = v.Parent) {
				x += v.Left - v.Parent.ScrollX;
				y += v.Top - v.Parent.ScrollY;
			}
			return new Point(DXAndroidUtils.PixelToDevicePoints(view, x), DXAndroidUtils.PixelToDevicePoints(view, y));
		}
		/// <summary>
		/// The view's bounds on the screen, in points: its place in its parents less the scrolling of
		/// the scroll views it is in.
		/// </summary>
		static Rectangle ScreenBounds(Xamarin.Forms.View view) {
			double x = 0, y = 0;
			for(VisualElement e = view; e != null; e = e.Parent as VisualElement) {
				x += e.X;
				y += e.Y;
				var scroll = e.Parent as ScrollView;
				if(scroll != null) {
					x -= scroll.ScrollX;
					y -= scroll.ScrollY;
				}
			}
			return new Rectangle(x, y, view.Width, view.Height);
		}
	}
}
