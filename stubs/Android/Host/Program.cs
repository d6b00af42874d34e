// Stand-in for the phone (README, "Start"): starts the app's MainLauncher activity on the
// Android stand-in, prints each page it comes to, and reads typed lines from standard input.
//   dotnet run --project stubs/Android/Host [-- --tablet] [--locale en-US] [--assets DIR] [--storage DIR] [--app TYPE]
// --app loads that Xamarin.Forms.Application (e.g. GridExample.ExampleApp, the grid's example) in place of the app's.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace PhoneHost
{
	static class Program
	{
		/// <summary>The page last printed.</summary>
		static Page shown;

		static int Main(string[] args)
		{
			string root = FindRoot();
			string assets = Path.Combine(root, "003_ZalmeLin", "src", "Files");
			string storage = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZalmeLin.Phone");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--tablet")
					Phone.SetScreen(1280, 800, 1.5f);
				else if (args[i] == "--locale" && i + 1 < args.Length)
					Phone.Locale = args[++i];
				else if (args[i] == "--assets" && i + 1 < args.Length)
					assets = args[++i];
				else if (args[i] == "--storage" && i + 1 < args.Length)
					storage = args[++i];
				else if (args[i] == "--app" && i + 1 < args.Length)
					AppActivity.AppType = Assembly.Load(args[++i].Split('.')[0]).GetType(args[i], true);
				else
				{
					Console.Error.WriteLine("usage: Host [--tablet] [--locale zh-CN|en-US] [--assets DIR] [--storage DIR] [--app TYPE]");
					return 2;
				}
			}
			Directory.CreateDirectory(storage);
			Phone.AssetsFolder = assets;
			Phone.StorageFolder = storage;
			Assembly app = AppActivity.AppType != null ? typeof(AppActivity).Assembly : Assembly.Load("ZalmeLin.Droid");
			try
			{
				Phone.Launch(app);
				bool reading = false;
				var started = DateTime.UtcNow;
				while (!Phone.MainLooper.HasQuit)
				{
					Phone.MainLooper.RunFor(TimeSpan.FromMilliseconds(100));
					Page page = Platform.VisiblePage;
					if (page != shown && page != null)
					{
						shown = page;
						Console.WriteLine(Screen.Show());
					}
					if (!reading && (shown != null || DateTime.UtcNow - started > TimeSpan.FromSeconds(15)))
					{
						reading = true;
						new Thread(ReadCommands) { IsBackground = true }.Start();
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("crash: " + e);
				return 1;
			}
			if (Phone.Killed)
				Console.WriteLine("app closed");
			return 0;
		}

		/// <summary>Typed lines, each run on the phone's main thread and answered with the screen.</summary>
		static void ReadCommands()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string command = line.Trim();
				if (command.Length == 0 || command.StartsWith("#"))
					continue;
				Console.WriteLine("> " + command);
				var done = new ManualResetEventSlim();
				Phone.MainLooper.Post(() =>
				{
					try
					{
						if (Run(command) && !Phone.MainLooper.HasQuit)
						{
							// What the touch started (pushed pages, replies already here) comes on screen.
							Phone.MainLooper.RunFor(TimeSpan.FromMilliseconds(300));
							shown = Platform.VisiblePage;
							Console.WriteLine(Screen.Show());
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("crash: " + e);
					}
					finally
					{
						done.Set();
					}
				});
				done.Wait();
				if (Phone.MainLooper.HasQuit)
					return;
			}
			Phone.MainLooper.Post(Phone.MainLooper.Quit);
		}

		/// <summary>Runs a typed line; false when the screen need not be shown after it.</summary>
		static bool Run(string command)
		{
			string verb = command.Split(' ')[0];
			string rest = command.Substring(verb.Length).Trim();
			int n;
			switch (verb)
			{
				case "show":
					return true;
				case "type":
				{
					string[] parts = rest.Split(new[] { ' ' }, 2);
					if (parts.Length < 1 || !int.TryParse(parts[0], out n))
						break;
					return Touch.Type(n, parts.Length > 1 ? parts[1] : "");
				}
				case "tap":
					return Touch.Tap(rest);
				case "toggle":
					if (!int.TryParse(rest, out n))
						break;
					return Touch.Toggle(n);
				case "row":
				case "hold":
				case "swipe":
					if (!int.TryParse(rest, out n))
					{
						if (verb == "hold")
							return Touch.Hold(rest);
						break;
					}
					return Touch.Row(verb, n);
				case "touch":
				case "pinch":
				case "press":
				case "move":
				{
					double[] at = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
					if (at.Contains(double.NaN) || at.Length != (verb == "pinch" ? 4 : 2) && !(verb == "touch" && at.Length == 4))
						break;
					if (verb == "touch")
						return Touch.Finger(at[0], at[1], at[at.Length - 2], at[at.Length - 1]);
					if (verb == "pinch")
						return Touch.Pinch(at[0], at[1], at[2], at[3]);
					return verb == "press" ? Touch.Press(at[0], at[1]) : Touch.Move(at[0], at[1]);
				}
				case "lift":
					return Touch.Lift();
				case "rotate":
					if (Phone.Rotate())
						return true;
					Console.WriteLine("? the app keeps its orientation");
					return false;
				case "menu":
					if (Phone.Answer(rest))
						return true;
					Console.WriteLine("? no dialog item \"" + rest + "\"");
					return false;
				case "back":
					Phone.Back();
					return true;
				case "sleep":
					Phone.Sleep();
					return true;
				case "resume":
					Phone.Resume();
					return true;
				case "wait":
					double seconds = Number(rest);
					if (double.IsNaN(seconds))
						break;
					Phone.MainLooper.RunFor(TimeSpan.FromSeconds(seconds));
					return true;
				case "svg":
					if (rest.Length == 0)
						break;
					Console.WriteLine(Screen.Svg(rest) + " plots drawn to " + Path.GetFullPath(rest));
					return false;
				case "quit":
					Phone.MainLooper.Quit();
					return false;
			}
			Console.WriteLine("? " + command + "   (show | type N TEXT | tap TEXT | toggle N | row N | hold N | swipe N | touch X Y [X2 Y2] | pinch X Y FROM TO | press X Y | move X Y | lift | rotate | menu TEXT | back | sleep | resume | wait S | svg FILE | quit)");
			return false;
		}

		/// <summary>A number as typed (invariant), else NaN.</summary>
		static double Number(string text)
		{
			double value;
			return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : double.NaN;
		}

		static string FindRoot()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "ZalmeLin.sln")))
					return dir.FullName;
			return Directory.GetCurrentDirectory();
		}
	}
}
