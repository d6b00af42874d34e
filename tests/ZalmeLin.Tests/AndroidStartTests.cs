/*
 * Boots the app, or a bare grid activity, inside the PhoneHost phone and drives it with touches, a
 * held touch, a pinch, dialog answers and Back, then checks pages and grid state. The Phone
 * collection runs alone and after every other collection. Its fixture captures the platform,
 * cultures and grid services before the first phone test and puts them back after the last. The
 * favourites test also runs the in-process QuoteServer on a free loopback port so that the app
 * logs in against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using PhoneHost;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Xunit.Abstractions;

// The phone starts the app, and the app is one per process: the phone's tests run last.
[assembly: TestCollectionOrderer("ZalmeLin.Tests.PhoneCollectionLast", "ZalmeLin.Tests")]

namespace ZalmeLin.Tests
{
	/// <summary>
	/// OrderBy is a stable sort, so the other collections keep their order under key 0 and only
	/// "Phone", with key 1, moves to the end.
	/// </summary>
	public class PhoneCollectionLast : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
		{
			return testCollections.OrderBy(c => c.DisplayName == "Phone" ? 1 : 0).ToList();
		}
	}

	/// <summary>
	/// The phone's platform is process-wide: these tests run alone, and afterwards the other tests
	/// get back the platform and grid services they had.
	/// </summary>
	[CollectionDefinition("Phone", DisableParallelization = true)]
	public class PhoneCollection : ICollectionFixture<PhoneCollection.Restore>
	{
		/// <summary>
		/// xUnit builds this once before the first Phone test and disposes it after the last, so
		/// everything read in the constructor and initializers is the state the other tests left.
		/// </summary>
		public sealed class Restore : IDisposable
		{
			readonly IPlatformServices platform;
			readonly System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture, uiCulture = System.Globalization.CultureInfo.CurrentUICulture;
			readonly System.Globalization.CultureInfo threadCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture, threadUICulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture;
			readonly List<Action> services = new List<Action>();

			public Restore()
			{
				// The catch treats the getter's InvalidOperationException as "no platform". That
				// leaves platform null, and Dispose assigns that null back.
				try
				{
					platform = Device.PlatformServices;
				}
				catch (InvalidOperationException)
				{
					// No platform yet.
				}
				Keep<IParallelService>();
				Keep<IThreadFactoryService>();
				Keep<IConsoleService>();
				Keep<IEnvironmentService>();
				Keep<IGestureRecognizerService>();
				Keep<IVisualTreeService>();
				Keep<DevExpress.Mobile.DataGrid.Services.IGridDataSourceFactoryService>();
				Keep<IGlobalizationService>();
				Keep<IDisplayService>();
				Keep<IFileStorageService>();
				Keep<IShellService>();
				Keep<IPathService>();
				// The app's pages are statics: the app that other tests started lets them go, so the
				// phone's app can push them.
				var nav = Xamarin.Forms.Application.Current == null ? null : Xamarin.Forms.Application.Current.MainPage as NavigationPage;
				if (nav != null)
					foreach (Page page in nav.Navigation.NavigationStack)
						page.Parent = null;
			}

			/// <summary>
			/// Reads the instance registered now and queues an action that registers that same
			/// instance again, so Dispose replaces whatever the phone tests installed.
			/// </summary>
			void Keep<T>() where T : class
			{
				T service = GlobalServices.Instance.GetService<T>();
				services.Add(() => GlobalServices.Instance.AddService(service));
			}

			/// <summary>
			/// Phone.Reset runs before the platform, the four cultures and the services are put
			/// back. The services return in the order Keep saw them.
			/// </summary>
			public void Dispose()
			{
				Phone.Reset();
				Device.PlatformServices = platform;
				System.Globalization.CultureInfo.CurrentCulture = culture;
				System.Globalization.CultureInfo.CurrentUICulture = uiCulture;
				System.Globalization.CultureInfo.DefaultThreadCurrentCulture = threadCulture;
				System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = threadUICulture;
				services.ForEach(restore => restore());
			}
		}
	}

	/// <summary>An activity that starts the grid's platform as MainActivity does and shows a grid.</summary>
	[Activity(MainLauncher = true)]
	class GridActivity : FormsApplicationActivity
	{
		/// <summary>
		/// Static so that the tests can reach the grid that OnCreate builds. ShowGrid sets it to
		/// null before each launch so that its wait cannot see an older grid.
		/// </summary>
		internal static GridControl Grid;

		public class Quote
		{
			public string Name { get; set; }
		}

		/// <summary>
		/// The three rows let the tests hit rows 0 and 1. The column width of 100 is the base that
		/// the pinch test expects to reach 300.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			DevExpress.Mobile.Forms.Init();
			global::Xamarin.Forms.Forms.Init(this, bundle);
			Grid = new GridControl();
			Grid.Columns.Add(new TextColumn { FieldName = "Name", Width = 100 });
			Grid.ItemsSource = new List<Quote> { new Quote { Name = "A" }, new Quote { Name = "B" }, new Quote { Name = "C" } };
			LoadApplication(new Xamarin.Forms.Application { MainPage = new ContentPage { Content = Grid } });
		}
	}

	[Collection("Phone")]
	public class AndroidStartTests
	{
		[Fact]
		public void StartUpReachesTheLoginPage()
		{
			Phone.Reset();
			// A new folder under the temp path on each run, from a fresh Guid, so that nothing
			// stored by an earlier run is read at start-up.
			Phone.StorageFolder = Path.Combine(Path.GetTempPath(), "ZalmeLin.Phone." + Guid.NewGuid().ToString("N"));

			Phone.Launch(typeof(ZalmeLin.Droid.Resource).Assembly);

			Assert.True(Phone.MainLooper.RunUntil(() => Platform.VisiblePage is ZalmeLin.Pages.LoginPage, TimeSpan.FromSeconds(30)));
			Assert.IsType<ZalmeLin.Droid.MainActivity>(Phone.CurrentActivity);
			Assert.StartsWith(Base.Context.Settings.Title, Platform.VisiblePage.Title);
		}

		/// <summary>The grid on the phone's screen, and the Y (points) of the middle of row N.</summary>
		static GridControl ShowGrid(out Func<int, float> rowY)
		{
			Phone.Reset();
			GridActivity.Grid = null;
			Phone.Launch(typeof(GridActivity).Assembly);
			Assert.True(Phone.MainLooper.RunUntil(() => GridActivity.Grid != null && Platform.GetRenderer(GridActivity.Grid) != null && GridActivity.Grid.RowHeight > 0, TimeSpan.FromSeconds(10)));
			GridControl grid = GridActivity.Grid;
			ExtendedScrollView rows = grid.Children.OfType<ExtendedScrollView>().Single();
			rowY = n => (float)(rows.Y + grid.RowHeight * (n + 0.5));
			return grid;
		}

		[Fact]
		public void TouchOnTheGridsNativeViewReachesTheGridAsATap()
		{
			Func<int, float> rowY;
			GridControl grid = ShowGrid(out rowY);
			int tapped = -1;
			grid.RowTap += (s, e) => tapped = e.RowHandle;

			// Down and up at the same point. The last argument is 30 here, against 700 in the
			// held-touch test.
			Phone.Touch(Platform.GetRenderer(grid).View, 50, rowY(1), 50, rowY(1), 30);

			Assert.Equal(1, tapped);
			Assert.Equal(1, grid.SelectedRowHandle);
		}

		[Fact]
		public void HeldTouchOpensTheRowMenuAndItsPickRunsOnTheGrid()
		{
			Func<int, float> rowY;
			GridControl grid = ShowGrid(out rowY);

			Phone.Touch(Platform.GetRenderer(grid).View, 50, rowY(0), 50, rowY(0), 700);
			// The menu item is picked by its localized caption, so the test follows the grid's
			// current language. RunFor then pumps the looper so that the pick runs before
			// SortOrder is read.
			Assert.StartsWith("menu:", Phone.ShowDialog());
			Assert.True(Phone.Answer(DevExpress.Mobile.DataGrid.Localization.GridLocalizer.GetString(DevExpress.Mobile.DataGrid.Localization.GridStringId.MenuCmd_ColumnSortDescending)));
			Phone.MainLooper.RunFor(TimeSpan.FromMilliseconds(50));

			Assert.Equal(DevExpress.Data.ColumnSortOrder.Descending, grid.Columns[0].SortOrder);
		}

		[Fact]
		public void TwoFingerSpreadOverAColumnWidensIt()
		{
			Func<int, float> rowY;
			GridControl grid = ShowGrid(out rowY);

			// The expected 300 is the starting width of 100 times 60/20, compared with a precision
			// of 0.
			Phone.Pinch(Platform.GetRenderer(grid).View, 50, rowY(0), 20, 60);

			Assert.Equal(300, grid.Columns[0].Width, 0);
		}

		[Fact]
		public void TapOnTheChartsPlusAddsTheStockToTheFavourites()
		{
			// Port 0 lets the listener take a free port, read back through server.Port. A tick of
			// 100 ms moves the prices ten times as often as the default.
			var server = new QuoteServer.Server(QuoteServer.MarketData.Load(QuoteServer.MarketData.DefaultDirectory), QuoteServer.Bars.ChinaNow);
			server.Start(0, 100);
			try
			{
				// Reuses the start-up test to reach the login page with fresh storage. The address
				// and port are set afterwards, but before the login click.
				StartUpReachesTheLoginPage();
				Base.Context.Settings.IPS = Base.Context.Settings.IPReal = "127.0.0.1";
				Base.Context.Settings.Port = server.Port;
				Entry[] entries = AppTests.Views<Entry>(Platform.VisiblePage).ToArray();
				// This must be a user in the data directory's users.txt. The server compares the
				// MD5 the app sends with the MD5 of that user's stored password.
				entries[0].Text = "demo";
				entries[1].Text = "demo123";
				((IButtonController)AppTests.Views<Button>(Platform.VisiblePage).Single(b => b.Text == "登录")).SendClicked();
				// The login notices open a second after the quotes; Back goes through them, then leaves.
				Assert.True(Phone.MainLooper.RunUntil(() => Platform.VisiblePage is ZalmeLin.Pages.HtmlPage, TimeSpan.FromSeconds(20)));
				// One Back for each entry of CommandList[4], then the wait below checks that the
				// quote grid is showing.
				foreach (var notice in ZalmeLin.Chart.Main.Globals.CommandList[4])
					Phone.Back();
				Assert.True(Phone.MainLooper.RunUntil(() => Platform.VisiblePage is ZalmeLin.Pages.SkyGridPage, TimeSpan.FromSeconds(5)));
				((ZalmeLin.Pages.SkyGridPage)Platform.VisiblePage).quoteGrid.TapIntoRowToSelect(0, null);
				ZalmeLin.Pages.ChartCtrl chart = null;
				Assert.True(Phone.MainLooper.RunUntil(() => (chart = AppTests.Views<ZalmeLin.Pages.ChartCtrl>(Platform.VisiblePage).FirstOrDefault()) != null, TimeSpan.FromSeconds(5)));
				ZalmeLin.Pages.SkyPlotView master = AppTests.Views<ZalmeLin.Pages.SkyPlotView>(chart).Last(v => v.Model == chart.modelChartControl.MasterModel);
				// The touch below is placed from master.Width, so the pane must be rendered and
				// laid out first.
				Assert.True(Phone.MainLooper.RunUntil(() => Platform.GetRenderer(master) != null && master.Width > 0, TimeSpan.FromSeconds(5)));
				// Checked first so that the final assert can only pass if the tap added the stock.
				Assert.False(ZalmeLin.Chart.Main.Globals.isSelfStock(chart.currentItem));

				// The "+" is drawn in a circle of 20 dp at the right top of the price pane.
				Phone.Touch(Platform.GetRenderer(master).View, (float)master.Width - 20, 20, (float)master.Width - 20, 20, 30);

				Assert.True(ZalmeLin.Chart.Main.Globals.isSelfStock(chart.currentItem));
			}
			finally
			{
				// Runs even when an assert fails. It stops the app's socket hub and then the
				// server, whose Stop disposes the tick timer and the listener and closes every
				// session.
				Base.Services.Socket.SocketHub.Stop();
				server.Stop();
			}
		}
	}
}
