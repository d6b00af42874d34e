using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Base.Context;
using Base.Services.Socket;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using OxyPlot.Xamarin.Forms;
using QuoteServer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Common;
using ZalmeLin.Pages;
using Xunit;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The app (003) started as MainActivity starts it, on a stand-in platform: a phone, files in a
	/// temporary folder, the thread's culture as the system's.
	/// </summary>
	[Collection("Statics")]
	public class AppTests : IDisposable
	{
		/// <summary>
		/// The platform: work for the main thread waits until Pump runs it.
		/// </summary>
		class TestPlatform : IPlatformServices
		{
			public readonly Queue<Action> MainThread = new Queue<Action>();
			/// <summary>
			/// No caller is told it must post, so only explicit BeginInvokeOnMainThread calls wait
			/// in the queue.
			/// </summary>
			public bool IsInvokeRequired { get { return false; } }
			public string RuntimePlatform { get { return Device.Android; } }
			public OSAppTheme RequestedTheme { get { return OSAppTheme.Unspecified; } }
			public void BeginInvokeOnMainThread(Action action) { MainThread.Enqueue(action); }
			public Ticker CreateTicker() { return null; }
			public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
			/// <summary>
			/// Both hashes return the input itself, so equal inputs still give equal keys.
			/// </summary>
			public string GetHash(string input) { return input; }
			public string GetMD5Hash(string input) { return input; }
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) { return 14; }
			public Color GetNamedColor(string name) { return Color.Default; }
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { return Task.FromResult<Stream>(null); }
			public IIsolatedStorageFile GetUserStoreForApplication() { return null; }
			public void OpenUriAction(Uri uri) { }
			/// <summary>
			/// The callback is never called, so nothing timed runs in these tests.
			/// </summary>
			public void StartTimer(TimeSpan interval, Func<bool> callback) { }
			public void QuitApplication() { }
			/// <summary>
			/// Every native view measures 10 by 10, which gives layout a fixed, nonzero size to
			/// work with.
			/// </summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { return new SizeRequest(new Size(10, 10)); }
			public void Pump()
			{
				// The loop runs until the queue is empty, so actions enqueued by the actions being
				// run also run in the same call.
				while (MainThread.Count > 0)
					MainThread.Dequeue()();
			}
		}

		public class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() { return new ResourceDictionary(); }
		}

		class ThreadGlobalization : IGlobalizationService
		{
			/// <summary>
			/// Reads and writes go to the thread's culture, so InCulture changes the culture the
			/// app sees.
			/// </summary>
			public CultureInfo CurrentCulture { get { return CultureInfo.CurrentCulture; } set { CultureInfo.CurrentCulture = value; } }
			public CultureInfo CurrentUICulture { get { return CultureInfo.CurrentUICulture; } set { CultureInfo.CurrentUICulture = value; } }
			/// <summary>
			/// The OS culture is the machine's installed culture, which InCulture does not change.
			/// </summary>
			public CultureInfo CurrentOSCulture { get { return CultureInfo.InstalledUICulture; } }
		}

		internal class TempFiles : IFileUtil
		{
			/// <summary>
			/// Each instance makes a new temporary subdirectory when it is built, so nothing saved
			/// by an earlier process is found.
			/// </summary>
			readonly string dir = Directory.CreateTempSubdirectory("zalmelin").FullName;
			public string GetAbsolutePath(string name) { return Path.Combine(dir, name); }
			public bool FileExists(string name) { return File.Exists(GetAbsolutePath(name)); }
			public bool SaveToFile(string name, byte[] dat) { File.WriteAllBytes(GetAbsolutePath(name), dat); return true; }
			/// <summary>
			/// A name with no file gives null rather than throwing.
			/// </summary>
			public byte[] LoadFromFile(string name) { return FileExists(name) ? File.ReadAllBytes(GetAbsolutePath(name)) : null; }
		}

		/// <summary>
		/// The platform is static, like the app, so main-thread work queued in one test can still
		/// be waiting in the next until someone pumps.
		/// </summary>
		static readonly TestPlatform platform = new TestPlatform();
		static App app;
		readonly IPlatformServices others;

		/// <summary>
		/// The grid's tests have a platform of their own: each test here puts this one in its
		/// place, then gives theirs back with the English texts.
		/// </summary>
		public AppTests()
		{
			// The getter throws when no platform has been set; others then stays null, and Dispose
			// leaves this platform in place.
			try { others = Device.PlatformServices; } catch (InvalidOperationException) { }
			Device.PlatformServices = platform;
		}

		public void Dispose()
		{
			if (others != null)
				Device.PlatformServices = others;
			DevExpress.Mobile.DataGrid.Localization.GridLocalizer.SetResource(null, null);
			InCulture("en-US", () => { ZalmeLinLocalizer.ResetCache(); ZalmeLinLocalizer.UpdateString(); });
		}

		/// <summary>
		/// One app for the process (its login page is static), made under a Chinese system after
		/// what MainActivity sets up first.
		/// </summary>
		static App StartApp()
		{
			// Only the first call builds the app, and every later call returns that same instance.
			if (app == null)
			{
				// These services must be in place before InitInterface and the App constructor
				// run.
				Device.SetIdiom(TargetIdiom.Phone);
				DependencyService.Register<ISystemResourcesProvider, SystemResources>();
				GlobalServices.Instance.AddService<IGlobalizationService>(new ThreadGlobalization());
				PlotView.IsRendererInitialized = true;
				FileUtils.file = new TempFiles();
				FileUtils.formula = new FormulaEngine();
				// The app's relayer posts to the main thread; the socket tests' connections keep
				// theirs, which runs at once.
				var relayer = GlobalRelayer.Relayer;
				InterfaceInitorBase.InitInterface();
				GlobalRelayer.Relayer = relayer;
				// Only the App constructor runs under zh-CN; the thread's cultures are restored
				// straight afterwards.
				InCulture("zh-CN", () => app = new App());
			}
			return app;
		}

		static void InCulture(string name, Action action)
		{
			CultureInfo culture = CultureInfo.CurrentCulture, ui = CultureInfo.CurrentUICulture;
			// Culture and UI culture are set to the same culture, and the finally block restores
			// both even if the action throws.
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

		/// <summary>
		/// Yields a depth-first, pre-order walk of the descendants, lazily; the element passed in
		/// is never yielded itself.
		/// </summary>
		internal static IEnumerable<T> Views<T>(Element element) where T : Element
		{
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				if (child is T)
					yield return (T)child;
				// The walk goes on into the descendants of a child even when that child has
				// already matched.
				foreach (T view in Views<T>(child))
					yield return view;
			}
		}

		[Fact]
		public void NewAppShowsTheLoginPageOfThePhoneSettingsInChineseAndLogsInToQuotesAndChart()
		{
			var nav = (NavigationPage)StartApp().MainPage;
			var page = Assert.IsType<LoginPage>(nav.CurrentPage);

			Assert.Equal("掌上行情", page.Title);
			Assert.Equal("127.0.0.1", Settings.IPS);
			Assert.Equal("8810", Settings.PORTS);
			Assert.Equal("公告", Globals.CommandList[0].Single().Name);
			Assert.Equal("http://127.0.0.1/f10.html", Globals.CommandList[1].Single().URL);
			Assert.Contains(Views<Label>(page), l => l.Text == "行情示例公司\r\n400-000-0000");
			Button login = Views<Button>(page).Single(b => b.Text == "登录");

			// Login against the stand-in server opens the quotes of its first block; a row tap
			// opens that stock's chart.
			var server = new Server(MarketData.Load(MarketData.DefaultDirectory), Bars.ChinaNow);
			// The client is pointed at server.Port by SocketRig.Init below, not at the 8810 in the
			// settings.
			server.Start(0, 100);
			ICoreDispatcher relayer = GlobalRelayer.Relayer;
			try
			{
				SocketRig.Init(server.Port);
				// Replaced only for the login, then restored in the finally block together with
				// the server.
				GlobalRelayer.Relayer = new SkyCoreDispatcher();
				((IPageController)page).SendAppearing();
				Entry[] entries = Views<Entry>(page).ToArray();
				entries[0].Text = "demo";
				entries[1].Text = "demo123";
				((IButtonController)login).SendClicked();
				// Polls for at most 200 rounds of 50 ms, about ten seconds, pumping each time so
				// that the navigation queued after login can run. The loop stops as soon as the
				// page changes.
				for (int i = 0; i < 200 && nav.CurrentPage == page; i++)
				{
					Thread.Sleep(50);
					platform.Pump();
				}
				// If the wait timed out, the login page is still current and this assertion fails.
				var quotes = Assert.IsAssignableFrom<SkyGridPage>(nav.CurrentPage);
				Assert.Equal("行情演示", quotes.Title);
				Assert.Equal("上证A股", quotes.CurrentBlock.Code);
				// The grid has one row for each stock of the block.
				Assert.Equal(quotes.CurrentBlock.vStock.Count, quotes.quoteGrid.RowCount);

				quotes.quoteGrid.TapIntoRowToSelect(0, null);
				// The tap queues its navigation, and Pump runs it before the chart page is
				// checked.
				platform.Pump();
				Assert.Equal(Globals.VarIDDict[quotes.CurrentBlock.vStock[0]].Name, Assert.IsType<ChartPage>(nav.CurrentPage).Title);
			}
			finally
			{
				// The hub is stopped before the server so that the client lets go of the
				// connection first.
				SocketHub.Stop();
				server.Stop();
				GlobalRelayer.Relayer = relayer;
			}
		}

		[Fact]
		public void LocalizerGivesChineseTextsUnderZhAndEnglishOtherwise()
		{
			InCulture("zh-CN", () => { ZalmeLinLocalizer.ResetCache(); ZalmeLinLocalizer.UpdateString(); });
			Assert.Equal("登录", StockItemBase.loginString);
			Assert.Equal("行情", StockItemBase.Quote);

			// Any culture that is not Chinese, French here, falls back to the English texts.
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
			// A password of only whitespace counts as empty.
			entries[1].Text = " ";
			Button login = Views<Button>(page).Single(b => b.Text == "登录");

			((IButtonController)login).SendClicked();

			Assert.Contains(Views<Label>(page), l => l.Text == StockItemBase.UserPassEmpty);
			// The button stays enabled because no connection was started.
			Assert.True(login.IsEnabled);
		}

		/// <summary>
		/// Looked up by reflection because the property is not public; Enable sets it the way
		/// renderers would.
		/// </summary>
		static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

		/// <summary>
		/// As Android's renderers do: every view of the element is enabled for layout.
		/// </summary>
		static void Enable(Element element)
		{
			if (element is VisualElement)
				IsPlatformEnabled.SetValue(element, true);
			foreach (Element child in ((IElementController)element).LogicalChildren)
				Enable(child);
		}

		[Fact]
		public void APriceChangeFormatsTheCellsOfItsShownRowAgainAndHighlightsAllButTheName()
		{
			StartApp();
			// TryAdd leaves any field that is already registered as it is.
			foreach (byte id in SkyGridPage.FieldIDs)
				Globals.FieldList.TryAdd(id, new ZalmeLin.Chart.Pages.Models.FieldInfo { ID = id, Name = "F" + id, Type = FieldType.PriceField });
			var stock = new StockItem { ID = 9001, Code = "600000", Name = "浦发银行", Dec = 2 };
			stock.Init();
			Globals.VarIDDict[stock.ID] = stock;
			var block = new CBlock { Code = "SH", vStock = new List<int> { stock.ID } };
			Globals.BlockList.Insert(0, block);
			var page = new SkyGridPageEx();
			QuoteGridControl grid = page.quoteGrid;
			// Rows and cells added after this point are enabled too, not just the views that exist
			// now.
			grid.DescendantAdded += (s, e) => Enable(e.Element);
			Enable(grid);
			page.InitGrid();
			// Layout and pumping alternate, so work that one layout pass posts runs before the
			// next pass.
			for (int i = 0; i < 3; i++)
			{
				grid.Layout(new Rectangle(0, 0, 360, 600));
				platform.Pump();
			}

			stock.Value[(int)VCPIndex.PriceIndex] = 10.5f;
			stock.hasData = true;
			// The flag sets only the price field's bit, so this change touches only that field.
			StockItemBase.g_UpdatedList.Add(new StockItemChangeInfo { Item = stock, ChangeFlag = 1UL << (int)VCPIndex.PriceIndex });
			StockItemBase.CanUpdatePrice = true;
			StockItemBase.UpdateList(DateTime.Now);
			// The stock and block leave the globals once the update is done, so other tests never
			// see them; the grid keeps its row.
			Globals.BlockList.Remove(block);
			Globals.VarIDDict.Remove(stock.ID);

			// Single throws unless exactly one cell in row 0 has the field.
			Func<int, CellView> cell = id => Views<CellView>(grid.GetVisibleRow(0)).Single(c => ((CellData)c.BindingContext).Index.FieldID == id);
			// With Dec = 2, the price 10.5 is shown as "10.50".
			Assert.Equal("10.50", ((CellData)cell((int)VCPIndex.PriceIndex).BindingContext).Value);

			// While a change is still queued its cells show inverted, but never the name.
			StockItemBase.g_UpdatedList.Add(new StockItemChangeInfo { Item = stock, ChangeFlag = ulong.MaxValue });
			grid.Update(0);
			// The queue is cleared right after the update, so later tests start with nothing
			// queued.
			StockItemBase.g_UpdatedList.Clear();
			Assert.NotEqual(Color.Transparent, cell((int)VCPIndex.PriceIndex).Editor.Editor.BackgroundColor);
			Assert.Equal(Color.Transparent, cell(SID.名称).Editor.Editor.BackgroundColor);
		}

		/// <summary>
		/// The grid's cell views lose the row's binding context when taken out of their row: they
		/// then keep no row and draw nothing.
		/// </summary>
		[Fact]
		public void GridCellsTakenOutOfTheirRowKeepNoRowAndDrawNothing()
		{
			StartApp();
			var row = new StackLayout { BindingContext = new GridColumnData(new TemplateColumn { FieldID = 1 }) };
			var header = new SkyGridCellHeader3();
			row.Children.Add(header);
			// Adding the header and removing it again takes it through the same out-of-row path
			// that the cell below goes through.
			row.Children.Remove(header);

			var cell = new SkyGridCell2();
			var data = new CellData { Index = new CellIndex(0, "", 1), Source = new StockItem() };
			row.BindingContext = data;
			row.Children.Add(cell);
			row.Children.Remove(cell);
			// The row's cell data goes on to another stock.
			data.Source = new StockItem();
			var model = (SkyGridModel2)cell.Model;
			Assert.Null(model.Item);
			// Exporting must not throw for a model that has no item, which shows that nothing is
			// drawn.
			OxyPlot.SvgExporter.ExportToString(model, 100, 20, false);
		}
	}
}
