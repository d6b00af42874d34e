using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Base.Context;
using DevExpress.Mobile.Core;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Common;
using ZalmeLin.Pages;
using Xunit;

// The app sets process-wide state (the platform, the grid's and the app's texts) that the grid's
// tests read too: the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The app (003) started as MainActivity starts it, on a stand-in platform: a phone, files in a
	/// temporary folder, the thread's culture as the system's.
	/// </summary>
	[Collection("Statics")]
	public class AppTests
	{
		class TestPlatform : IPlatformServices
		{
			public bool IsInvokeRequired { get { return false; } }
			public string RuntimePlatform { get { return Device.Android; } }
			public OSAppTheme RequestedTheme { get { return OSAppTheme.Unspecified; } }
			public void BeginInvokeOnMainThread(Action action) { action(); }
			public Ticker CreateTicker() { return null; }
			public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
			public string GetHash(string input) { return input; }
			public string GetMD5Hash(string input) { return input; }
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) { return 14; }
			public Color GetNamedColor(string name) { return Color.Default; }
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { return Task.FromResult<Stream>(null); }
			public IIsolatedStorageFile GetUserStoreForApplication() { return null; }
			public void OpenUriAction(Uri uri) { }
			public void StartTimer(TimeSpan interval, Func<bool> callback) { }
			public void QuitApplication() { }
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { return new SizeRequest(new Size(10, 10)); }
		}

		public class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() { return new ResourceDictionary(); }
		}

		class ThreadGlobalization : IGlobalizationService
		{
			public CultureInfo CurrentCulture { get { return CultureInfo.CurrentCulture; } set { CultureInfo.CurrentCulture = value; } }
			public CultureInfo CurrentUICulture { get { return CultureInfo.CurrentUICulture; } set { CultureInfo.CurrentUICulture = value; } }
			public CultureInfo CurrentOSCulture { get { return CultureInfo.InstalledUICulture; } }
		}

		class TempFiles : IFileUtil
		{
			readonly string dir = Directory.CreateTempSubdirectory("zalmelin").FullName;
			public string GetAbsolutePath(string name) { return Path.Combine(dir, name); }
			public bool FileExists(string name) { return File.Exists(GetAbsolutePath(name)); }
			public bool SaveToFile(string name, byte[] dat) { File.WriteAllBytes(GetAbsolutePath(name), dat); return true; }
			public byte[] LoadFromFile(string name) { return FileExists(name) ? File.ReadAllBytes(GetAbsolutePath(name)) : null; }
		}

		static App app;

		/// <summary>
		/// One app for the process (its login page is static), made under a Chinese system; then
		/// the other tests' platform and the English texts come back.
		/// </summary>
		static App StartApp()
		{
			if (app == null)
			{
				IPlatformServices platform = null;
				try { platform = Device.PlatformServices; } catch (InvalidOperationException) { }
				Device.PlatformServices = new TestPlatform();
				Device.SetIdiom(TargetIdiom.Phone);
				DependencyService.Register<ISystemResourcesProvider, SystemResources>();
				GlobalServices.Instance.AddService<IGlobalizationService>(new ThreadGlobalization());
				FileUtils.file = new TempFiles();
				InterfaceInitorBase.InitInterface();
				InCulture("zh-CN", () => app = new App());
				if (platform != null)
					Device.PlatformServices = platform;
				DevExpress.Mobile.DataGrid.Localization.GridLocalizer.SetResource(null, null);
				InCulture("en-US", () => { ZalmeLinLocalizer.ResetCache(); ZalmeLinLocalizer.UpdateString(); });
			}
			return app;
		}

		static void InCulture(string name, Action action)
		{
			CultureInfo culture = CultureInfo.CurrentCulture, ui = CultureInfo.CurrentUICulture;
			CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
			try
			{
				action();
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
				CultureInfo.CurrentUICulture = ui;
			}
		}

		static IEnumerable<T> Views<T>(Element element) where T : Element
		{
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				if (child is T)
					yield return (T)child;
				foreach (T view in Views<T>(child))
					yield return view;
			}
		}

		[Fact]
		public void NewAppShowsTheLoginPageOfThePhoneSettingsInChinese()
		{
			var page = Assert.IsType<LoginPage>(((NavigationPage)StartApp().MainPage).CurrentPage);

			Assert.Equal("掌上行情", page.Title);
			Assert.Equal("127.0.0.1", Settings.IPS);
			Assert.Equal("8810", Settings.PORTS);
			Assert.Equal("公告", Globals.CommandList[0].Single().Name);
			Assert.Equal("http://127.0.0.1/f10.html", Globals.CommandList[1].Single().URL);
			Assert.Contains(Views<Label>(page), l => l.Text == "行情示例公司\r\n400-000-0000");
			Assert.Contains(Views<Button>(page), b => b.Text == "登录");
		}

		[Fact]
		public void LocalizerGivesChineseTextsUnderZhAndEnglishOtherwise()
		{
			InCulture("zh-CN", () => { ZalmeLinLocalizer.ResetCache(); ZalmeLinLocalizer.UpdateString(); });
			Assert.Equal("登录", StockItemBase.loginString);
			Assert.Equal("行情", StockItemBase.Quote);

			InCulture("fr-FR", () => { ZalmeLinLocalizer.ResetCache(); ZalmeLinLocalizer.UpdateString(); });
			Assert.Equal("Login", StockItemBase.loginString);
			Assert.Equal("Quote", StockItemBase.Quote);
		}

		[Fact]
		public void LoginWithAnEmptyPasswordShowsTheMessageAndDoesNotConnect()
		{
			StartApp();
			LoginPage page = LoginPage.current;
			((IPageController)page).SendAppearing();
			Entry[] entries = Views<Entry>(page).ToArray();
			entries[0].Text = "user";
			entries[1].Text = " ";
			Button login = Views<Button>(page).Single(b => b.Text == "登录");

			((IButtonController)login).SendClicked();

			Assert.Contains(Views<Label>(page), l => l.Text == StockItemBase.UserPassEmpty);
			Assert.True(login.IsEnabled);
		}
	}
}
