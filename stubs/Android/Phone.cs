// Stand-in for the Android system around the app: the phone's screen, its main thread (Looper)
// and the activity stack. The host (stubs/Android/Host) and tests drive it; the app sees it only
// through the Android members of this stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Activity = Android.App.Activity;

namespace PhoneHost
{
	/// <summary>
	/// The phone's main thread: work posted to it and timers run one at a time, in order, on the
	/// thread that runs the loop.
	/// </summary>
	public sealed class Looper
	{
		sealed class Timer
		{
			public long Due;
			public long Seq;
			public Action Action;
		}

		readonly object gate = new object();
		readonly Queue<Action> queue = new Queue<Action>();
		readonly List<Timer> timers = new List<Timer>();
		readonly Stopwatch clock = Stopwatch.StartNew();
		long seq;
		bool quit;
		Thread owner;

		/// <summary>Runs after each piece of work (the platform brings the screen up to date).</summary>
		internal Action AfterEach;

		public bool IsMainThread
		{
			get { return owner == null || owner == Thread.CurrentThread; }
		}

		public long UptimeMillis
		{
			get { return clock.ElapsedMilliseconds; }
		}

		public void Post(Action action)
		{
			lock (gate)
			{
				queue.Enqueue(action);
				Monitor.PulseAll(gate);
			}
		}

		public object PostDelayed(Action action, TimeSpan delay)
		{
			var timer = new Timer { Due = UptimeMillis + (long)delay.TotalMilliseconds, Action = action };
			lock (gate)
			{
				timer.Seq = ++seq;
				timers.Add(timer);
				Monitor.PulseAll(gate);
			}
			return timer;
		}

		public void Cancel(object token)
		{
			lock (gate)
				timers.Remove(token as Timer);
		}

		public void Quit()
		{
			lock (gate)
			{
				quit = true;
				Monitor.PulseAll(gate);
			}
		}

		public bool HasQuit
		{
			get { lock (gate) return quit; }
		}

		/// <summary>Runs the loop on the calling thread until Quit.</summary>
		public void Run()
		{
			RunUntil(() => false, Timeout.InfiniteTimeSpan);
		}

		/// <summary>Runs the loop for a span of time (timers due in it fire).</summary>
		public void RunFor(TimeSpan span)
		{
			RunUntil(() => false, span);
		}

		/// <summary>Runs the loop until the condition holds (checked after each piece of work), the
		/// time is up or the loop quits. Returns whether the condition holds.</summary>
		public bool RunUntil(Func<bool> done, TimeSpan timeout)
		{
			owner = Thread.CurrentThread;
			if (!(SynchronizationContext.Current is MainThreadContext))
				SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
			long end = timeout == Timeout.InfiniteTimeSpan ? long.MaxValue : UptimeMillis + (long)timeout.TotalMilliseconds;
			while (true)
			{
				if (done())
					return true;
				Action next = null;
				lock (gate)
				{
					while (next == null)
					{
						if (quit)
							return done();
						long now = UptimeMillis;
						if (queue.Count > 0)
							next = queue.Dequeue();
						else
						{
							Timer due = null;
							foreach (Timer t in timers)
								if (due == null || t.Due < due.Due || (t.Due == due.Due && t.Seq < due.Seq))
									due = t;
							if (due != null && due.Due <= now)
							{
								timers.Remove(due);
								next = due.Action;
							}
							else
							{
								long wake = Math.Min(end, due == null ? long.MaxValue : due.Due);
								if (now >= end)
									return done();
								Monitor.Wait(gate, (int)Math.Min(int.MaxValue, Math.Max(1, wake - now)));
							}
						}
					}
				}
				next();
				if (AfterEach != null)
					AfterEach();
			}
		}
	}

	/// <summary>As on Android's main thread: awaits made on it continue on it.</summary>
	sealed class MainThreadContext : SynchronizationContext
	{
		readonly Looper looper;

		public MainThreadContext(Looper looper)
		{
			this.looper = looper;
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			looper.Post(() => d(state));
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			if (looper.IsMainThread)
			{
				d(state);
				return;
			}
			var done = new ManualResetEventSlim();
			looper.Post(() => { try { d(state); } finally { done.Set(); } });
			done.Wait();
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}
	}

	/// <summary>The phone: its screen, main thread, activities, dialogs and output.</summary>
	public static class Phone
	{
		static readonly List<Activity> activities = new List<Activity>();
		static readonly List<object> dialogs = new List<object>();
		static Context applicationContext;

		static Phone()
		{
			WidthDp = 360;
			HeightDp = 640;
			Density = 3;
			Locale = "zh-CN";
			Output = Console.WriteLine;
			MainLooper = new Looper();
		}

		public static int WidthDp { get; private set; }
		public static int HeightDp { get; private set; }
		public static float Density { get; private set; }

		/// <summary>The phone's language, as a .NET culture name.</summary>
		public static string Locale { get; set; }

		/// <summary>The folder the app's assets are read from.</summary>
		public static string AssetsFolder { get; set; }

		/// <summary>The folder of this machine that stands for the phone's external storage.</summary>
		public static string StorageFolder { get; set; }

		public static string PackageName { get; private set; }

		/// <summary>Where the phone's output (toasts, dialogs, opened links) is printed.</summary>
		public static Action<string> Output { get; set; }

		public static Looper MainLooper { get; private set; }

		public static bool Killed { get; private set; }

		public static Activity CurrentActivity
		{
			get { return activities.Count == 0 ? null : activities[activities.Count - 1]; }
		}

		public static IReadOnlyList<object> Dialogs
		{
			get { return dialogs; }
		}

		/// <summary>A phone is 360x640 dp at density 3; a tablet 1280x800 dp at density 1.5.</summary>
		public static void SetScreen(int widthDp, int heightDp, float density)
		{
			WidthDp = widthDp;
			HeightDp = heightDp;
			Density = density;
		}

		public static bool IsTablet
		{
			get { return Math.Min(WidthDp, HeightDp) >= 600; }
		}

		internal static DisplayMetrics DisplayMetrics
		{
			get
			{
				return new DisplayMetrics
				{
					Density = Density,
					Xdpi = 160 * Density,
					Ydpi = 160 * Density,
					WidthPixels = (int)(WidthDp * Density),
					HeightPixels = (int)(HeightDp * Density),
				};
			}
		}

		internal static readonly Resources Resources = new Resources();
		internal static readonly AssetManager Assets = new AssetManager();

		internal static Context ApplicationContext
		{
			get { return applicationContext ?? (applicationContext = new Context()); }
		}

		/// <summary>
		/// A fresh phone: no activity, no dialog, a new main thread queue. The work already posted
		/// runs first: Xamarin.Forms' statics (its layout pass) wait for it.
		/// </summary>
		public static void Reset()
		{
			MainLooper.RunFor(TimeSpan.Zero);
			foreach (Activity activity in activities.ToList())
				Platform.Clear(activity);
			activities.Clear();
			dialogs.Clear();
			Killed = false;
			MainLooper = new Looper();
		}

		public static void Print(string text)
		{
			Output(text);
		}

		/// <summary>Launches the app in the assembly: posts the start of its MainLauncher activity.</summary>
		public static Type Launch(Assembly app)
		{
			PackageName = app.GetName().Name;
			// As on Android, the app's process starts in the phone's language.
			var culture = new System.Globalization.CultureInfo(Locale);
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
			System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
			System.Globalization.CultureInfo.CurrentCulture = culture;
			System.Globalization.CultureInfo.CurrentUICulture = culture;
			Type main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
			if (main == null)
				throw new InvalidOperationException("No MainLauncher activity in " + PackageName);
			StartActivity(null, main);
			return main;
		}

		/// <summary>Android makes the activity and runs its start after the caller's work returns.</summary>
		internal static void StartActivity(Activity from, Type type)
		{
			MainLooper.Post(() =>
			{
				var activity = (Activity)Activator.CreateInstance(type, true);
				Activity previous = CurrentActivity;
				activities.Add(activity);
				activity.PerformCreate(null);
				if (activity.IsFinishing)
					return;
				if (previous != null)
					previous.PerformPause();
				activity.PerformStart();
				activity.PerformResume();
				if (previous != null)
				{
					previous.PerformStop();
					if (IsNoHistory(previous))
						previous.Finish();
				}
			});
		}

		static bool IsNoHistory(Activity activity)
		{
			var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(activity.GetType(), typeof(ActivityAttribute));
			return attribute != null && attribute.NoHistory;
		}

		internal static void Finish(Activity activity)
		{
			MainLooper.Post(() =>
			{
				bool wasTop = activity == CurrentActivity;
				activities.Remove(activity);
				if (wasTop)
				{
					activity.PerformPause();
					activity.PerformStop();
				}
				activity.PerformDestroy();
				if (activities.Count == 0)
					Kill();
				else if (wasTop)
				{
					CurrentActivity.PerformStart();
					CurrentActivity.PerformResume();
				}
			});
		}

		internal static void Kill()
		{
			Killed = true;
			MainLooper.Quit();
		}

		/// <summary>The Back key: a down, then an up, to the current activity.</summary>
		public static void Back()
		{
			MainLooper.Post(() =>
			{
				// As on Android, Back first cancels the dialog on top.
				if (dialogs.Count > 0)
				{
					object dialog = dialogs[dialogs.Count - 1];
					if (dialog is Android.Widget.PopupMenu)
						((Android.Widget.PopupMenu)dialog).Dismiss();
					else
					{
						dialogs.Remove(dialog);
						if (dialog is Xamarin.Forms.Internals.AlertArguments)
							((Xamarin.Forms.Internals.AlertArguments)dialog).SetResult(false);
						else if (dialog is Xamarin.Forms.Internals.ActionSheetArguments)
							((Xamarin.Forms.Internals.ActionSheetArguments)dialog).SetResult(null);
					}
					return;
				}
				Activity activity = CurrentActivity;
				if (activity == null)
					return;
				activity.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
				activity.OnKeyUp(Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back));
			});
		}

		/// <summary>The app goes to the background (sleep) or comes back (resume).</summary>
		public static void Sleep()
		{
			MainLooper.Post(() => { if (CurrentActivity != null) { CurrentActivity.PerformPause(); CurrentActivity.PerformStop(); } });
		}

		public static void Resume()
		{
			MainLooper.Post(() => { if (CurrentActivity != null) { CurrentActivity.PerformStart(); CurrentActivity.PerformResume(); } });
		}

		/// <summary>
		/// A finger on a view: a down at (x, y) in dp of the view, moves to (toX, toY) in steps, held
		/// for holdMs, then an up; each event goes to the view's DispatchTouchEvent on the main thread.
		/// </summary>
		public static void Touch(View view, float x, float y, float toX, float toY, int holdMs)
		{
			if (!Press(view, x, y))
				return;
			if (toX != x || toY != y)
				MoveTo(toX, toY);
			MainLooper.RunFor(TimeSpan.FromMilliseconds(holdMs));
			Lift();
		}

		static View held;
		static long heldDown;
		static float heldX, heldY;

		/// <summary>A finger goes down at (x, y) in dp of the view and stays there; false when a dialog takes it.</summary>
		public static bool Press(View view, float x, float y)
		{
			// A dialog on top is modal: a touch outside a popup menu closes the menu, and no touch
			// reaches the views under it.
			if (dialogs.Count > 0)
			{
				var menu = dialogs[dialogs.Count - 1] as Android.Widget.PopupMenu;
				if (menu != null)
					MainLooper.Post(menu.Dismiss);
				MainLooper.RunFor(TimeSpan.FromMilliseconds(50));
				return false;
			}
			// One finger at a time: the one held lifts first.
			if (held != null)
				Lift();
			held = view;
			heldX = x * Density;
			heldY = y * Density;
			heldDown = MainLooper.UptimeMillis;
			Deliver(view, MotionEvent.Obtain(heldDown, heldDown, MotionEventActions.Down, heldX, heldY, 0));
			return true;
		}

		public static bool IsPressed
		{
			get { return held != null; }
		}

		/// <summary>The finger that is down moves to (toX, toY) in dp of its view, in ten steps of 10 ms.</summary>
		public static void MoveTo(float toX, float toY)
		{
			float x = heldX, y = heldY;
			for (int i = 1; i <= 10; i++)
			{
				MainLooper.RunFor(TimeSpan.FromMilliseconds(10));
				heldX = x + (toX * Density - x) * i / 10;
				heldY = y + (toY * Density - y) * i / 10;
				Deliver(held, MotionEvent.Obtain(heldDown, MainLooper.UptimeMillis, MotionEventActions.Move, heldX, heldY, 0));
			}
		}

		/// <summary>The finger that is down lifts.</summary>
		public static void Lift()
		{
			Deliver(held, MotionEvent.Obtain(heldDown, MainLooper.UptimeMillis, MotionEventActions.Up, heldX, heldY, 0));
			held = null;
			MainLooper.RunFor(TimeSpan.FromMilliseconds(50));
		}

		/// <summary>
		/// Two fingers on a view, side by side around (x, y) in dp of the view: from dp apart, they
		/// move to dp apart in ten steps of 10 ms and lift.
		/// </summary>
		public static void Pinch(View view, float x, float y, float from, float to)
		{
			if (!Press(view, x - from / 2, y))
				return;
			Func<float, float[]> xs = apart => new[] { (x - apart / 2) * Density, (x + apart / 2) * Density };
			float[] ys = { y * Density, y * Density };
			Deliver(view, MotionEvent.Obtain(heldDown, MainLooper.UptimeMillis, MotionEventActions.PointerDown | (MotionEventActions)(1 << 8), xs(from), ys));
			for (int i = 1; i <= 10; i++)
			{
				MainLooper.RunFor(TimeSpan.FromMilliseconds(10));
				Deliver(view, MotionEvent.Obtain(heldDown, MainLooper.UptimeMillis, MotionEventActions.Move, xs(from + (to - from) * i / 10), ys));
			}
			Deliver(view, MotionEvent.Obtain(heldDown, MainLooper.UptimeMillis, MotionEventActions.PointerUp | (MotionEventActions)(1 << 8), xs(to), ys));
			heldX = xs(to)[0];
			Lift();
		}

		/// <summary>
		/// The phone turns: width and height swap on the main thread, unless the activity on top
		/// asked for a fixed orientation. The platform then lays the page out again at the new size.
		/// </summary>
		public static bool Rotate()
		{
			if (CurrentActivity != null && CurrentActivity.RequestedOrientation != Android.Content.PM.ScreenOrientation.Unspecified)
				return false;
			MainLooper.Post(() => SetScreen(HeightDp, WidthDp, Density));
			return true;
		}

		static void Deliver(View view, MotionEvent e)
		{
			MainLooper.Post(() => view.DispatchTouchEvent(e));
			MainLooper.RunFor(TimeSpan.Zero);
		}

		/// <summary>
		/// The user answers the dialog on top (alert, action sheet, popup menu, date picker) with a
		/// button, item or date; false when no dialog takes that answer.
		/// </summary>
		public static bool Answer(string answer)
		{
			if (dialogs.Count == 0)
				return false;
			object dialog = dialogs[dialogs.Count - 1];
			var alert = dialog as Xamarin.Forms.Internals.AlertArguments;
			if (alert != null && (answer == alert.Accept || answer == alert.Cancel))
			{
				dialogs.Remove(dialog);
				alert.SetResult(answer == alert.Accept);
				return true;
			}
			var sheet = dialog as Xamarin.Forms.Internals.ActionSheetArguments;
			if (sheet != null && (sheet.Buttons.Contains(answer) || answer == sheet.Cancel || answer == sheet.Destruction))
			{
				dialogs.Remove(dialog);
				sheet.SetResult(answer);
				return true;
			}
			var menu = dialog as Android.Widget.PopupMenu;
			if (menu != null)
				return menu.Pick(answer);
			var date = dialog as DatePickerDialog;
			DateTime picked;
			if (date != null && DateTime.TryParse(answer, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out picked))
			{
				dialogs.Remove(dialog);
				date.Pick(picked);
				return true;
			}
			return false;
		}

		/// <summary>What the dialog on top offers, as text; null without a dialog.</summary>
		public static string ShowDialog()
		{
			if (dialogs.Count == 0)
				return null;
			object dialog = dialogs[dialogs.Count - 1];
			var alert = dialog as Xamarin.Forms.Internals.AlertArguments;
			if (alert != null)
				return "alert: " + alert.Title + " / " + alert.Message + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => " [" + b + "]"));
			var sheet = dialog as Xamarin.Forms.Internals.ActionSheetArguments;
			if (sheet != null)
				return "action sheet: " + sheet.Title + " " + string.Join(" ", sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).Select(b => "[" + b + "]"));
			var menu = dialog as Android.Widget.PopupMenu;
			if (menu != null)
				return "menu: " + string.Join(" ", menu.Titles.Select(t => "[" + t + "]"));
			var date = dialog as DatePickerDialog;
			return "date: " + date.Date.ToString("yyyy-MM-dd");
		}

		/// <summary>A dialog opens on top: the phone prints what it offers.</summary>
		internal static void ShowDialog(object dialog)
		{
			dialogs.Add(dialog);
			Print(ShowDialog());
		}

		internal static void CloseDialog(object dialog)
		{
			dialogs.Remove(dialog);
		}
	}
}
