// Stand-in for Android.Views of Mono.Android: the members 004 calls. Views keep their values and
// place (pixels), dispatch touches the way Android does (parent intercept, child hit, touch
// listener, OnTouchEvent) and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using PhoneHost;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public enum TextAlignment
	{
		Inherit = 0,
		Gravity = 1,
	}

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		CenterHorizontal = 1,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		Top = 48,
		Bottom = 80,
		Center = 17,
		Start = 8388611,
		End = 8388613,
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		PointerDown = 5,
		PointerUp = 6,
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}

	public enum Keycode
	{
		Back = 4,
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; private set; }
		public Keycode KeyCode { get; private set; }
	}

	/// <summary>
	/// A touch event with one or more fingers (pointers). As on Android, a second finger's down
	/// and up are PointerDown and PointerUp with the finger's index in bits 8 and up of Action.
	/// </summary>
	public sealed class MotionEvent : Java.Lang.Object
	{
		float[] xs, ys;

		MotionEvent()
		{
		}

		public MotionEventActions Action { get; private set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }

		public MotionEventActions ActionMasked
		{
			get { return (MotionEventActions)((int)Action & 0xff); }
		}

		public int ActionIndex
		{
			get { return (int)Action >> 8; }
		}

		public int PointerCount
		{
			get { return xs.Length; }
		}

		public float GetX()
		{
			return xs[0];
		}

		public float GetY()
		{
			return ys[0];
		}

		public float GetX(int pointerIndex)
		{
			return xs[pointerIndex];
		}

		public float GetY(int pointerIndex)
		{
			return ys[pointerIndex];
		}

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			// metaState is ignored here; Android's event keeps it.
			return Obtain(downTime, eventTime, action, new[] { x }, new[] { y });
		}

		/// <summary>An event of several fingers, at (xs[i], ys[i]).</summary>
		internal static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys)
		{
			return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, xs = xs, ys = ys };
		}

		/// <summary>A copy moved into a child's coordinates, as ViewGroup dispatch hands it on.</summary>
		internal MotionEvent Offset(float dx, float dy)
		{
			return Obtain(DownTime, EventTime, Action, xs.Select(x => x + dx).ToArray(), ys.Select(y => y + dy).ToArray());
		}

		internal MotionEvent WithAction(MotionEventActions action)
		{
			return Obtain(DownTime, EventTime, action, xs, ys);
		}
	}

	public class View : Java.Lang.Object
	{
		IOnTouchListener touchListener;

		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }
		public ViewStates Visibility { get; set; }
		public bool KeepScreenOn { get; set; }
		public bool Clickable { get; set; }
		public TextAlignment TextAlignment { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public ViewGroup Parent { get; internal set; }
		internal Color BackgroundColor { get; private set; }
		internal Drawable Background { get; private set; }
		internal bool IsAttachedToWindow { get; private set; }

		// Place in the parent, in pixels.
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public int ScrollX { get; internal set; }
		public int ScrollY { get; internal set; }

		/// <summary>
		/// Never raised in this stub; Android raises it when the view gains or loses focus.
		/// </summary>
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public void SetBackgroundColor(Color color)
		{
			BackgroundColor = color;
		}

		public void SetBackgroundDrawable(Drawable drawable)
		{
			Background = drawable;
		}

		/// <summary>
		/// Padding is dropped, so nothing else sees it, unlike Android, which keeps it for the
		/// view's content.
		/// </summary>
		public void SetPadding(int left, int top, int right, int bottom)
		{
		}

		public void SetOnTouchListener(IOnTouchListener listener)
		{
			touchListener = listener;
		}

		public void Layout(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Width = right - left;
			Height = bottom - top;
			OnLayout(Width, Height);
		}

		internal virtual void OnLayout(int width, int height)
		{
		}

		/// <summary>Android's dispatch: the touch listener first, then OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			// Visibility is checked where Android checks that the view is enabled; this stub has
			// no enabled state.
			if (touchListener != null && Visibility == ViewStates.Visible && touchListener.OnTouch(this, e))
				return true;
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			return Clickable;
		}

		protected virtual void OnAttachedToWindow()
		{
		}

		protected virtual void OnDetachedFromWindow()
		{
		}

		protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
		{
		}

		/// <summary>Android's: scrolls by the deltas within the ranges; true when a range stopped it.</summary>
		protected virtual bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			// Android's View only hands the clamped position to onOverScrolled, which is empty by
			// default; this stub scrolls the view itself.
			int x = Math.Max(-maxOverScrollX, Math.Min(scrollRangeX + maxOverScrollX, scrollX + deltaX));
			int y = Math.Max(-maxOverScrollY, Math.Min(scrollRangeY + maxOverScrollY, scrollY + deltaY));
			if (x != ScrollX || y != ScrollY)
				ScrollToPixels(x, y);
			return x != scrollX + deltaX || y != scrollY + deltaY;
		}

		internal void ScrollToPixels(int x, int y)
		{
			int oldX = ScrollX, oldY = ScrollY;
			ScrollX = x;
			ScrollY = y;
			OnScrollChanged(x, y, oldX, oldY);
		}

		internal virtual void DispatchAttachedToWindow()
		{
			if (IsAttachedToWindow)
				return;
			IsAttachedToWindow = true;
			OnAttachedToWindow();
		}

		internal virtual void DispatchDetachedFromWindow()
		{
			if (!IsAttachedToWindow)
				return;
			IsAttachedToWindow = false;
			OnDetachedFromWindow();
		}

		public interface IOnTouchListener
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus)
			{
				HasFocus = hasFocus;
			}

			public bool HasFocus { get; private set; }
		}
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();
		IOnHierarchyChangeListener hierarchyListener;
		View touchTarget;
		bool disallowIntercept;

		public ViewGroup(Context context) : base(context)
		{
		}

		public int ChildCount
		{
			get { return children.Count; }
		}

		public View GetChildAt(int index)
		{
			return index >= 0 && index < children.Count ? children[index] : null;
		}

		public void AddView(View child)
		{
			children.Add(child);
			child.Parent = this;
			if (hierarchyListener != null)
				hierarchyListener.OnChildViewAdded(this, child);
			if (IsAttachedToWindow)
				child.DispatchAttachedToWindow();
		}

		public void RemoveView(View child)
		{
			if (!children.Remove(child))
				return;
			if (touchTarget == child)
				touchTarget = null;
			child.DispatchDetachedFromWindow();
			child.Parent = null;
			if (hierarchyListener != null)
				hierarchyListener.OnChildViewRemoved(this, child);
		}

		protected virtual void DetachViewFromParent(int index)
		{
			children.RemoveAt(index);
		}

		public void SetOnHierarchyChangeListener(IOnHierarchyChangeListener listener)
		{
			hierarchyListener = listener;
		}

		public virtual bool OnInterceptTouchEvent(MotionEvent ev)
		{
			return false;
		}

		/// <summary>Android's: a child keeps the rest of the gesture from this group and the groups above it.</summary>
		public void RequestDisallowInterceptTouchEvent(bool disallow)
		{
			disallowIntercept = disallow;
			if (Parent != null)
				Parent.RequestDisallowInterceptTouchEvent(disallow);
		}

		/// <summary>
		/// Android's ViewGroup dispatch: a down goes to the topmost visible child under it that takes
		/// it, unless this group intercepts; the rest of the gesture follows the down.
		/// </summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
			{
				touchTarget = null;
				disallowIntercept = false;
				if (!OnInterceptTouchEvent(e))
				{
					for (int i = children.Count - 1; i >= 0; i--)
					{
						View child = children[i];
						if (child.Visibility != ViewStates.Visible || !Contains(child, e))
							continue;
						if (child.DispatchTouchEvent(ToChild(child, e)))
						{
							touchTarget = child;
							return true;
						}
					}
				}
				return base.DispatchTouchEvent(e);
			}
			if (touchTarget != null)
			{
				if (!disallowIntercept && OnInterceptTouchEvent(e))
				{
					touchTarget.DispatchTouchEvent(ToChild(touchTarget, e.WithAction(MotionEventActions.Cancel)));
					touchTarget = null;
					return true;
				}
				View target = touchTarget;
				if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
					touchTarget = null;
				return target.DispatchTouchEvent(ToChild(target, e));
			}
			return base.DispatchTouchEvent(e);
		}

		bool Contains(View child, MotionEvent e)
		{
			float x = e.GetX() + ScrollX, y = e.GetY() + ScrollY;
			return x >= child.Left && x < child.Left + child.Width && y >= child.Top && y < child.Top + child.Height;
		}

		MotionEvent ToChild(View child, MotionEvent e)
		{
			return e.Offset(ScrollX - child.Left, ScrollY - child.Top);
		}

		internal override void DispatchAttachedToWindow()
		{
			base.DispatchAttachedToWindow();
			foreach (View child in children.ToArray())
				child.DispatchAttachedToWindow();
		}

		internal override void DispatchDetachedFromWindow()
		{
			foreach (View child in children.ToArray())
				child.DispatchDetachedFromWindow();
			base.DispatchDetachedFromWindow();
		}

		public interface IOnHierarchyChangeListener
		{
			void OnChildViewAdded(View parent, View child);
			void OnChildViewRemoved(View parent, View child);
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}
	}

	public class ContextThemeWrapper : Context
	{
		/// <summary>
		/// The wrapped context is dropped and only the theme id is kept, whereas Android's wrapper
		/// forwards to that base context.
		/// </summary>
		public ContextThemeWrapper(Context context, int themeResId)
		{
			ThemeResId = themeResId;
		}

		internal int ThemeResId { get; private set; }
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManager : IWindowManager
	{
		public Display DefaultDisplay
		{
			get { return new Display(); }
		}
	}

	public sealed class Display : Java.Lang.Object
	{
		internal Display()
		{
		}

		public int Width
		{
			get { return Phone.DisplayMetrics.WidthPixels; }
		}

		public int Height
		{
			get { return Phone.DisplayMetrics.HeightPixels; }
		}
	}

	public sealed class Window : Java.Lang.Object
	{
		internal Window(Activity activity)
		{
			DecorView = new ViewGroup(activity);
		}

		/// <summary>The window's root view: the activity's content goes in it.</summary>
		public View DecorView { get; private set; }
	}

	public interface IMenu
	{
		IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		bool IsCheckable { get; }
		bool IsChecked { get; }
		bool IsEnabled { get; }
		bool IsVisible { get; }
		IMenuItem SetCheckable(bool checkable);
		IMenuItem SetChecked(bool isChecked);
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetVisible(bool visible);
	}

	internal sealed class Menu : IMenu
	{
		internal readonly List<MenuItem> Items = new List<MenuItem>();

		public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title)
		{
			var item = new MenuItem(itemId, title.ToString());
			Items.Add(item);
			return item;
		}
	}

	internal sealed class MenuItem : IMenuItem
	{
		internal MenuItem(int itemId, string title)
		{
			ItemId = itemId;
			Title = title;
			IsEnabled = true;
			IsVisible = true;
		}

		internal string Title { get; private set; }
		public int ItemId { get; private set; }
		public bool IsCheckable { get; private set; }
		public bool IsChecked { get; private set; }
		public bool IsEnabled { get; private set; }
		public bool IsVisible { get; private set; }

		public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
		public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
	}

	/// <summary>
	/// Android's GestureDetector, plainly: down, show press, long press after 500 ms held still,
	/// scroll past the touch slop, single tap up, tap confirmed or double tap within 300 ms, fling.
	/// A scroll follows the fingers' midpoint; a second finger ends the tap, and one lifted the
	/// fling. Its timers run on the phone's main thread.
	/// </summary>
	public class GestureDetector : Java.Lang.Object
	{
		const int TapTimeout = 100, LongPressTimeout = 500, DoubleTapTimeout = 300;
		const float TouchSlopDp = 8, MinFlingVelocityDp = 50;
		readonly IOnGestureListener listener;
		readonly IOnDoubleTapListener doubleTapListener;
		readonly float touchSlop, minFling;
		readonly List<MotionEvent> moves = new List<MotionEvent>();
		MotionEvent currentDown, previousUp;
		float lastX, lastY;
		bool alwaysInTapRegion, inLongPress, stillDown, isDoubleTapping;
		object showPressTimer, longPressTimer, tapTimer;

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			this.listener = listener;
			doubleTapListener = listener as IOnDoubleTapListener;
			touchSlop = TouchSlopDp * Phone.DisplayMetrics.Density;
			minFling = MinFlingVelocityDp * Phone.DisplayMetrics.Density;
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			bool handled = false;
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					if (doubleTapListener != null)
					{
						bool hadTap = tapTimer != null;
						Cancel(ref tapTimer);
						// Only the time since the last up is checked; Android also needs the
						// second down within the double-tap slop of the first, and the double
						// tap's later events reach no OnDoubleTapEvent here.
						if (hadTap && previousUp != null && currentDown != null && e.EventTime - previousUp.EventTime <= DoubleTapTimeout)
						{
							isDoubleTapping = true;
							handled |= doubleTapListener.OnDoubleTap(currentDown);
						}
						else
							tapTimer = Phone.MainLooper.PostDelayed(() => { tapTimer = null; if (!stillDown) doubleTapListener.OnSingleTapConfirmed(currentDown); }, TimeSpan.FromMilliseconds(DoubleTapTimeout));
					}
					currentDown = e;
					moves.Clear();
					moves.Add(e);
					lastX = e.GetX();
					lastY = e.GetY();
					alwaysInTapRegion = true;
					inLongPress = false;
					stillDown = true;
					Cancel(ref longPressTimer);
					Cancel(ref showPressTimer);
					// Long press is always armed here; Android's detector can turn it off through
					// IsLongpressEnabled, which this stub lacks.
					longPressTimer = Phone.MainLooper.PostDelayed(() => { longPressTimer = null; Cancel(ref tapTimer); inLongPress = true; listener.OnLongPress(currentDown); }, TimeSpan.FromMilliseconds(LongPressTimeout));
					showPressTimer = Phone.MainLooper.PostDelayed(() => { showPressTimer = null; listener.OnShowPress(currentDown); }, TimeSpan.FromMilliseconds(TapTimeout));
					handled |= listener.OnDown(e);
					break;
				case MotionEventActions.Move:
					if (inLongPress || currentDown == null)
						break;
					float dx = lastX - Focus(e, e.GetX), dy = lastY - Focus(e, e.GetY);
					if (isDoubleTapping)
						break;
					if (alwaysInTapRegion)
					{
						float tx = e.GetX() - currentDown.GetX(), ty = e.GetY() - currentDown.GetY();
						if (tx * tx + ty * ty > touchSlop * touchSlop)
						{
							handled = listener.OnScroll(currentDown, e, dx, dy);
							lastX = e.GetX();
							lastY = e.GetY();
							alwaysInTapRegion = false;
							Cancel(ref tapTimer);
							Cancel(ref showPressTimer);
							Cancel(ref longPressTimer);
						}
					}
					else if (Math.Abs(dx) >= 1 || Math.Abs(dy) >= 1)
					{
						handled = listener.OnScroll(currentDown, e, dx, dy);
						lastX = Focus(e, e.GetX);
						lastY = Focus(e, e.GetY);
					}
					moves.Add(e);
					break;
				case MotionEventActions.Up:
					stillDown = false;
					if (isDoubleTapping)
						isDoubleTapping = false;
					else if (inLongPress)
					{
						Cancel(ref tapTimer);
						inLongPress = false;
					}
					else if (alwaysInTapRegion)
						handled = listener.OnSingleTapUp(e);
					else if (currentDown != null)
					{
						// The velocity over the last 100 ms of the gesture, as Android's VelocityTracker.
						MotionEvent from = moves.FirstOrDefault(move => e.EventTime - move.EventTime <= 100) ?? e;
						// Two points, the oldest move within 100 ms and the up, give the velocity;
						// Android's VelocityTracker fits all its recent samples, so results can
						// differ.
						float dt = Math.Max(1, e.EventTime - from.EventTime) / 1000f;
						float vx = (e.GetX() - from.GetX()) / dt, vy = (e.GetY() - from.GetY()) / dt;
						if (Math.Abs(vx) > minFling || Math.Abs(vy) > minFling)
							handled = listener.OnFling(currentDown, e, vx, vy);
					}
					previousUp = e;
					moves.Clear();
					Cancel(ref showPressTimer);
					Cancel(ref longPressTimer);
					break;
				case MotionEventActions.PointerDown:
				case MotionEventActions.PointerUp:
					lastX = Focus(e, e.GetX);
					lastY = Focus(e, e.GetY);
					alwaysInTapRegion = false;
					isDoubleTapping = false;
					if (e.ActionMasked == MotionEventActions.PointerUp)
						moves.Clear();
					Cancel(ref showPressTimer);
					Cancel(ref longPressTimer);
					Cancel(ref tapTimer);
					break;
				case MotionEventActions.Cancel:
					stillDown = false;
					inLongPress = false;
					isDoubleTapping = false;
					moves.Clear();
					Cancel(ref showPressTimer);
					Cancel(ref longPressTimer);
					Cancel(ref tapTimer);
					break;
			}
			return handled;
		}

		/// <summary>The midpoint of the fingers on one axis, less the one that lifts.</summary>
		internal static float Focus(MotionEvent e, Func<int, float> at)
		{
			int lifted = e.ActionMasked == MotionEventActions.PointerUp ? e.ActionIndex : -1;
			return Enumerable.Range(0, e.PointerCount).Where(i => i != lifted).Average(at);
		}

		static void Cancel(ref object timer)
		{
			if (timer != null)
				Phone.MainLooper.Cancel(timer);
			timer = null;
		}

		public interface IOnGestureListener
		{
			bool OnDown(MotionEvent e);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnLongPress(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
		}

		public interface IOnDoubleTapListener
		{
			bool OnSingleTapConfirmed(MotionEvent e);
			bool OnDoubleTap(MotionEvent e);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
		{
			public virtual bool OnDown(MotionEvent e) { return false; }
			public virtual void OnShowPress(MotionEvent e) { }
			public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
			public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
			public virtual void OnLongPress(MotionEvent e) { }
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
			public virtual bool OnSingleTapConfirmed(MotionEvent e) { return false; }
			public virtual bool OnDoubleTap(MotionEvent e) { return false; }
		}
	}

	/// <summary>
	/// Android's ScaleGestureDetector, plainly: a second finger down begins a scale at the fingers'
	/// midpoint; each move of two fingers scales by their distance over the one at the previous
	/// event; a finger of the two up, or a cancel, ends it.
	/// </summary>
	public class ScaleGestureDetector : Java.Lang.Object
	{
		readonly IOnScaleGestureListener listener;
		float previousSpan, currentSpan;
		bool inProgress;

		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
		{
			this.listener = listener;
		}

		public float ScaleFactor
		{
			get { return previousSpan > 0 ? currentSpan / previousSpan : 1; }
		}

		public float FocusX { get; private set; }
		public float FocusY { get; private set; }

		public bool OnTouchEvent(MotionEvent e)
		{
			MotionEventActions action = e.ActionMasked;
			if (inProgress && (action == MotionEventActions.Up || action == MotionEventActions.Cancel || (action == MotionEventActions.PointerUp && e.PointerCount == 2)))
			{
				inProgress = false;
				listener.OnScaleEnd(this);
				return true;
			}
			if (e.PointerCount != 2 || (action != MotionEventActions.PointerDown && action != MotionEventActions.Move))
				return inProgress;
			FocusX = GestureDetector.Focus(e, e.GetX);
			FocusY = GestureDetector.Focus(e, e.GetY);
			currentSpan = (float)Math.Sqrt(Math.Pow(e.GetX(1) - e.GetX(0), 2) + Math.Pow(e.GetY(1) - e.GetY(0), 2));
			// A scale begins at any span here; Android's detector does not start below its minimum
			// span.
			if (action == MotionEventActions.PointerDown)
			{
				previousSpan = currentSpan;
				inProgress = listener.OnScaleBegin(this);
			}
			else if (inProgress)
			{
				listener.OnScale(this);
				previousSpan = currentSpan;
			}
			return inProgress;
		}

		public interface IOnScaleGestureListener
		{
			bool OnScaleBegin(ScaleGestureDetector detector);
			bool OnScale(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}

		public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
		{
			public virtual bool OnScaleBegin(ScaleGestureDetector detector) { return true; }
			public virtual bool OnScale(ScaleGestureDetector detector) { return false; }
			public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ShowFlags
	{
		Implicit = 1,
		Forced = 2,
	}

	/// <summary>The soft keyboard: the stand-in phone types through the host, so it only records.</summary>
	public sealed class InputMethodManager : Java.Lang.Object
	{
		internal static readonly InputMethodManager Instance = new InputMethodManager();

		internal bool KeyboardShown { get; private set; }

		public bool ShowSoftInput(View view, ShowFlags flags)
		{
			KeyboardShown = true;
			return true;
		}

		internal bool HideSoftInput()
		{
			KeyboardShown = false;
			return true;
		}
	}
}
