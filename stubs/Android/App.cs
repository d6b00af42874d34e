// Stand-in for Android.App, Android.Content, Android.OS, Android.Runtime, Android.Util and
// Android.Net of Mono.Android: the members 004 calls. Activities are made and started by
// PhoneHost.Phone the way Android does it; nothing is drawn.
using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using PhoneHost;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public class Activity : ContextThemeWrapper
	{
		bool trackingBack;

		public Activity() : base(null, 0)
		{
			Window = new Window(this);
			WindowManager = new WindowManager();
		}

		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public IWindowManager WindowManager { get; private set; }
		public Window Window { get; private set; }
		internal bool IsFinishing { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public void StartActivity(Type type)
		{
			Phone.StartActivity(this, type);
		}

		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Phone.Finish(this);
		}

		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode != Keycode.Back)
				return false;
			trackingBack = true;
			return true;
		}

		internal bool OnKeyUp(Keycode keyCode, KeyEvent e)
		{
			if (keyCode != Keycode.Back || !trackingBack)
				return false;
			trackingBack = false;
			OnBackPressed();
			return true;
		}

		internal virtual void OnBackPressed()
		{
			Finish();
		}

		// The lifecycle calls Android makes; PhoneHost.Phone makes them in Android's order.
		internal void PerformCreate(Bundle bundle) { OnCreate(bundle); }
		internal void PerformStart() { OnStart(); }
		internal void PerformResume() { OnResume(); }
		internal void PerformPause() { OnPause(); }
		internal void PerformStop() { OnStop(); }
		internal void PerformDestroy() { OnDestroy(); }
	}

	/// <summary>The application object: only its Context is used.</summary>
	public class Application
	{
		public static Context Context
		{
			get { return Phone.ApplicationContext; }
		}
	}

	public class DatePickerDialog
	{
		readonly EventHandler<DateSetEventArgs> callback;

		public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
		{
			callback = callBack;
			Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
		}

		internal DateTime Date { get; private set; }

		public void Show()
		{
			Phone.ShowDialog(this);
		}

		/// <summary>The user picks a date: the listener gets it.</summary>
		internal void Pick(DateTime date)
		{
			callback(this, new DateSetEventArgs(date));
		}

		public class DateSetEventArgs : EventArgs
		{
			internal DateSetEventArgs(DateTime date)
			{
				Date = date;
			}

			public DateTime Date { get; private set; }
		}
	}
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";

		internal Context()
		{
		}

		public Resources Resources
		{
			get { return Phone.Resources; }
		}

		public AssetManager Assets
		{
			get { return Phone.Assets; }
		}

		public string PackageName
		{
			get { return Phone.PackageName; }
		}

		public Context ApplicationContext
		{
			get { return Phone.ApplicationContext; }
		}

		/// <summary>No other app is installed on the stand-in phone: every intent is refused.</summary>
		public void StartActivity(Intent intent)
		{
			Phone.Print("intent " + intent.Action + " " + intent.Data + " " + intent.Type);
			throw new ActivityNotFoundException("No Activity found to handle " + intent.Action);
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			// Only the input-method name yields a service in this stub, and any other name gives
			// null, where Android returns the named system service.
			if (name == InputMethodService)
				return Views.InputMethods.InputMethodManager.Instance;
			return null;
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";

		public Intent(string action)
		{
			Action = action;
		}

		public string Action { get; private set; }
		public Android.Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent SetDataAndType(Android.Net.Uri data, string type)
		{
			Data = data;
			Type = type;
			return this;
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 268435456,
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message)
		{
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenSize = 1024,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
	}
}

namespace Android.Content.Res
{
	public enum Orientation
	{
		Undefined = 0,
		Portrait = 1,
		Landscape = 2,
	}

	/// <summary>Reads the app's assets from the folder the host names.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal AssetManager()
		{
		}

		public Stream Open(string fileName)
		{
			if (Phone.AssetsFolder == null)
				throw new FileNotFoundException(fileName);
			return File.OpenRead(Path.Combine(Phone.AssetsFolder, fileName));
		}
	}

	public class Resources : Java.Lang.Object
	{
		internal Resources()
		{
		}

		public DisplayMetrics DisplayMetrics
		{
			get { return Phone.DisplayMetrics; }
		}

		public Configuration Configuration
		{
			get { return new Configuration { Orientation = Phone.WidthDp > Phone.HeightDp ? Orientation.Landscape : Orientation.Portrait }; }
		}
	}

	public class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; }
	}

	public class ColorStateList : Java.Lang.Object
	{
		internal ColorStateList(Android.Graphics.Color color)
		{
			DefaultColor = color.ToArgb();
		}

		public int DefaultColor { get; private set; }
	}
}

namespace Android.OS
{
	/// <summary>
	/// This Bundle has no members and holds no values, unlike Android's, which is a key-value map.
	/// </summary>
	public sealed class Bundle : Java.Lang.Object
	{
	}

	public static class Process
	{
		public static int MyPid()
		{
			return System.Environment.ProcessId;
		}

		/// <summary>Ends the app: the stand-in phone stops its main loop.</summary>
		public static void KillProcess(int pid)
		{
			// The pid is ignored here and any value ends the app, while Android kills the process
			// with that id.
			Phone.Kill();
		}
	}

	public static class Environment
	{
		/// <summary>The phone's external storage: a folder of this machine the host names.</summary>
		public static Java.IO.File ExternalStorageDirectory
		{
			get { return new Java.IO.File(Phone.StorageFolder); }
		}
	}

	public enum BuildVersionCodes
	{
		P = 28,
	}

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt
			{
				// Always reports API level 28 (P) in this stub, whatever the device, where Android
				// gives the running system's level.
				get { return BuildVersionCodes.P; }
			}
		}
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		/// <summary>Resource ids are the generated constants; nothing to update.</summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public float Xdpi { get; set; }
		public float Ydpi { get; set; }
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
		Pt = 3,
	}

	public interface IAttributeSet
	{
	}
}

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
		}

		public static Uri FromFile(Java.IO.File file)
		{
			// The path is joined as it is, without the percent-encoding that Android's
			// Uri.fromFile applies to characters such as spaces.
			return new Uri("file://" + file.AbsolutePath);
		}

		public override string ToString()
		{
			return text;
		}
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Attribute
		{
			public const int ProgressBarStyleHorizontal = 16842872;
		}
	}
}
