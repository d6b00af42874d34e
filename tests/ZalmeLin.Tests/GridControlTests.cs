/*
 * Exercises the mobile GridControl without a device. A static platform services object queues
 * main-thread work until Pump drains it and measures each native view at 10 x 10, and Enable marks
 * every element in the tree as platform-enabled, including elements added later. Show lays a grid
 * out at 360 x 600 over a list of quotes. Tests then send gestures straight to the grid's
 * IGestureRecognizerDelegate with view-relative points and read what is drawn from the logical
 * tree through Descendants and RowTexts. Many effects are queued rather than run, so tests call
 * Pump after an action and before checking its result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using GestureState = DevExpress.Mobile.Core.GestureState;

namespace ZalmeLin.Tests
{
	public class GridControlTests
	{
		/// <summary>
		/// Row items; the columns' FieldName values "Name" and "Price" bind to these properties.
		/// </summary>
		public class Quote
		{
			public string Name { get; set; }
			public double Price { get; set; }
		}

		/// <summary>
		/// The platform stand-in: work for the main thread waits in a queue until Pump runs it,
		/// and every view measures 10 x 10.
		/// </summary>
		class TestPlatform : IPlatformServices
		{
			/// <summary>
			/// Static so Pump can drain it; holds work passed to BeginInvokeOnMainThread in the
			/// order it came.
			/// </summary>
			public static readonly Queue<Action> MainThread = new Queue<Action>();
			public bool IsInvokeRequired { get { return false; } }
			public string RuntimePlatform { get { return "Test"; } }
			public OSAppTheme RequestedTheme { get { return OSAppTheme.Unspecified; } }
			public void BeginInvokeOnMainThread(Action action) { MainThread.Enqueue(action); }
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
			/// <summary>
			/// Every view measures 10 x 10, whatever the constraints.
			/// </summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { return new SizeRequest(new Size(10, 10)); }
		}

		/// <summary>
		/// Looked up with both public and non-public flags so the property is found whichever it
		/// is.
		/// </summary>
		static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

		static GridControlTests()
		{
			// Installed once, before the first test of the class runs.
			Device.PlatformServices = new TestPlatform();
		}

		static void Pump()
		{
			// The count is read again after each action, so work queued while draining also runs
			// before Pump returns.
			while (TestPlatform.MainThread.Count > 0)
				TestPlatform.MainThread.Dequeue()();
		}

		static void Enable(Element element)
		{
			VisualElement visual = element as VisualElement;
			if (visual != null)
				IsPlatformEnabled.SetValue(visual, true);
			// Recurses depth first through LogicalChildren, so the whole tree below the element is
			// enabled.
			foreach (Element child in ((IElementController)element).LogicalChildren)
				Enable(child);
		}

		/// <summary>
		/// A grid over three quotes with a name and a price column, laid out at phone size (the
		/// stand-in platform enables every view, as Android's renderers would).
		/// </summary>
		static GridControl Show(GridControl grid, IList<Quote> quotes)
		{
			// Views the grid adds later, such as rows made during layout, are enabled as they
			// arrive, which the one-time walk below cannot reach.
			grid.DescendantAdded += (s, e) => Enable(e.Element);
			Enable(grid);
			grid.ItemsSource = quotes;
			// Layout and Pump alternate three times, so work queued by one pass is run and laid
			// out by the next.
			for (int i = 0; i < 3; i++)
			{
				grid.Layout(new Rectangle(0, 0, 360, 600));
				Pump();
			}
			return grid;
		}

		static List<Quote> Quotes()
		{
			// Neither the names nor the prices are in order, so sorting by either column reorders
			// the rows.
			return new List<Quote> {
				new Quote { Name = "B", Price = 2 },
				new Quote { Name = "C", Price = 3 },
				new Quote { Name = "A", Price = 1 }
			};
		}

		static GridControl TextGrid(IList<Quote> quotes)
		{
			GridControl grid = new GridControl();
			// The columns cover x 0 to 100 and 100 to 200, which the tap points below rely on: x
			// 50 hits Name and x 150 hits Price.
			grid.Columns.Add(new TextColumn { FieldName = "Name", Width = 100 });
			grid.Columns.Add(new NumberColumn { FieldName = "Price", Width = 100 });
			return Show(grid, quotes);
		}

		static IEnumerable<T> Descendants<T>(Element element) where T : Element
		{
			// Pre-order walk: an element matching T is yielded before its own descendants.
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				if (child is T)
					yield return (T)child;
				foreach (T item in Descendants<T>(child))
					yield return item;
			}
		}

		/// <summary>
		/// The texts of the shown data rows, top to bottom, cells left to right.
		/// </summary>
		static List<string> RowTexts(GridControl grid)
		{
			// Hidden containers are skipped; rows are ordered by Y and their labels by the X of
			// each label's parent cell, so a row reads name then price, as in "B|2".
			return Descendants<RowContainer>(grid).Where(r => r.IsVisible).OrderBy(r => r.Y)
				.Select(r => string.Join("|", Descendants<LabelControl>(r).OrderBy(l => ((View)l.Parent).X).Select(l => l.LabelText)))
				.ToList();
		}

		static TapGestureData At(View view, double x, double y)
		{
			return new TapGestureData { AffectedView = view, Location = new Point(x, y) };
		}

		static ExtendedScrollView Rows(GridControl grid)
		{
			// The data rows sit in the grid's one ExtendedScrollView, and row tap points are
			// relative to it, so y = RowHeight * 1.5 is the middle of the second row.
			return grid.Children.OfType<ExtendedScrollView>().Single();
		}

		[Fact]
		public void ShowsHeadersAndRowsOfAListOfObjects()
		{
			GridControl grid = TextGrid(Quotes());
			Assert.Equal(new[] { "Name", "Price" }, Descendants<Label>(grid.Headers).Select(l => l.Text));
			Assert.Equal(new[] { "B|2", "C|3", "A|1" }, RowTexts(grid));
		}

		[Fact]
		public void TapOnRowSelectsItAndRaisesRowTap()
		{
			ObservableCollection<Quote> quotes = new ObservableCollection<Quote>(Quotes());
			GridControl grid = TextGrid(quotes);
			int tapped = int.MinValue;
			grid.RowTap += (s, e) => tapped = e.RowHandle;
			IGestureRecognizerDelegate gestures = grid;
			Assert.True(gestures.GestureRecognized(Gesture.SingleTap, At(Rows(grid), 150, grid.RowHeight * 1.5)));
			// Handle 1 is the second row, C.
			Assert.Equal(1, tapped);
			Assert.Equal(1, grid.SelectedRowHandle);
			// Below the last row nothing is hit.
			Assert.False(gestures.GestureRecognized(Gesture.SingleTap, At(Rows(grid), 150, grid.RowHeight * 3.5)));
			// A row put in above the selected one moves the selection down with its row.
			quotes.Insert(0, new Quote { Name = "D", Price = 4 });
			Pump();
			// After Pump the selection has followed C from handle 1 to handle 2.
			Assert.Equal(2, grid.SelectedRowHandle);
		}

		[Fact]
		public void TapOnHeaderSortsAscendingThenDescending()
		{
			GridControl grid = TextGrid(Quotes());
			// Selects A, the third row, before sorting.
			grid.SelectedRowHandle = 2;
			IGestureRecognizerDelegate gestures = grid;
			// x 150 falls in the Price column, so this sorts by price.
			gestures.GestureRecognized(Gesture.SingleTap, At(grid.Headers, 150, 5));
			Pump();
			Assert.Equal(ColumnSortOrder.Ascending, grid.Columns[1].SortOrder);
			Assert.Equal(new[] { "A|1", "B|2", "C|3" }, RowTexts(grid));
			// The selected row's cells are marked selected in the sorted order too.
			Assert.Equal(new[] { "A" }, Descendants<RowContainer>(grid).Where(r => r.IsVisible).SelectMany(r => Descendants<CellView>(r))
				.Select(c => (CellData)c.BindingContext).Where(d => d.IsSelected).Select(d => ((Quote)d.Source).Name).Distinct());
			gestures.GestureRecognized(Gesture.SingleTap, At(grid.Headers, 150, 5));
			Pump();
			// A second tap on the same header turns the order to descending.
			Assert.Equal(new[] { "C|3", "B|2", "A|1" }, RowTexts(grid));
			// A grid that may not sort leaves the order alone.
			grid.AllowSort = false;
			gestures.GestureRecognized(Gesture.SingleTap, At(grid.Headers, 150, 5));
			Pump();
			// With AllowSort false the tap changes nothing, so the order is still the Descending
			// left by the tap before.
			Assert.Equal(ColumnSortOrder.Descending, grid.Columns[1].SortOrder);
		}

		[Fact]
		public void LongTapOpensTheRowAndColumnPopupMenus()
		{
			GridControl grid = TextGrid(Quotes());
			IGestureRecognizerDelegate gestures = grid;
			List<PopupMenuEventArgs> shown = new List<PopupMenuEventArgs>();
			grid.PopupMenuCustomization += (s, e) => shown.Add(e);

			// x 50 at 2.5 row heights is the Name cell of the third row, handle 2.
			gestures.GestureRecognized(Gesture.LongTap, At(Rows(grid), 50, grid.RowHeight * 2.5));
			Assert.Equal(2, shown[0].RowHandle);
			Assert.Contains("Edit", shown[0].Menu.Items.Select(i => i.Caption));
			// The row menu is placed in the grid's tree while it is shown.
			Assert.Contains(shown[0].Menu, Descendants<PopupMenuView>(grid));

			// A long tap on the Name header opens the column menu and takes the row menu out of
			// the tree.
			gestures.GestureRecognized(Gesture.LongTap, At(grid.Headers, 50, 5));
			PopupMenuView columnMenu = shown[1].Menu;
			Assert.Equal(new[] { "Sort Ascending", "Sort Descending", "Clear Sorting" }, columnMenu.Items.Take(3).Select(i => i.Caption));
			Assert.DoesNotContain(shown[0].Menu, Descendants<PopupMenuView>(grid));

			// Picking an item runs its command on the pressed column and closes the menu.
			columnMenu.OnMenuItemClick(columnMenu.Items[1]);
			// Items[1] is "Sort Descending"; it applies to column 0, the one pressed, and
			// afterwards no menu remains.
			Pump();
			Assert.Equal(ColumnSortOrder.Descending, grid.Columns[0].SortOrder);
			Assert.Empty(Descendants<PopupMenuView>(grid));
		}

		[Fact]
		public void RowMenuIsTheUsersPopupMenuWhenItHasItems()
		{
			GridControl grid = TextGrid(Quotes());
			// Once the user menu has an item, the long tap shows that same menu instance, with the
			// Close item AddCancelButton adds, in place of the built-in row menu.
			grid.PopupMenu.AddItem(new PopupMenuItem { Caption = "Add" });
			grid.AddCancelButton(grid.PopupMenu);
			PopupMenuView shown = null;
			grid.PopupMenuCustomization += (s, e) => shown = e.Menu;
			((IGestureRecognizerDelegate)grid).GestureRecognized(Gesture.LongTap, At(Rows(grid), 50, 5));
			Assert.Same(grid.PopupMenu, shown);
			Assert.Equal(new[] { "Add", "Close" }, shown.Items.Select(i => i.Caption));
		}

		[Fact]
		public void GroupedRowsShowGroupRowsThatCollapseOnTap()
		{
			List<Quote> quotes = Quotes();
			// D shares price 2 with B, so the group for price 2 holds two rows.
			quotes.Add(new Quote { Name = "D", Price = 2 });
			GridControl grid = TextGrid(quotes);
			grid.Columns[1].IsGrouped = true;
			Pump();
			// VirtualRowContainer covers both data and group rows; detached containers are left
			// out, a group row is read as its first Label, and a data row as its labels joined
			// with "|".
			Func<List<string>> shown = () => Descendants<VirtualRowContainer>(grid).Where(r => r.IsVisible && r.Parent != null).OrderBy(r => r.Y)
				.Select(r => r is GroupRowContainer ? Descendants<Label>(r).First().Text : string.Join("|", Descendants<LabelControl>(r).Select(l => l.LabelText))).ToList();
			// Groups run by price 1, 2, 3, each followed by its rows.
			Assert.Equal(new[] { "Price: 1", "A|1", "Price: 2", "B|2", "D|2", "Price: 3", "C|3" }, shown());
			((IGestureRecognizerDelegate)grid).GestureRecognized(Gesture.SingleTap, At(Rows(grid), 150, grid.RowHeight * 2.5));
			Pump();
			// The tap at 2.5 row heights hit the third shown row, the "Price: 2" group row; after
			// Pump its B and D rows are gone.
			Assert.Equal(new[] { "Price: 1", "A|1", "Price: 2", "Price: 3", "C|3" }, shown());
		}

		[Fact]
		public void ScrollViewOffsetMovesTheShownRowsAndTheHits()
		{
			// Forty rows reach well past the 600-high view, so Q30 starts off screen.
			List<Quote> quotes = Enumerable.Range(0, 40).Select(i => new Quote { Name = "Q" + i, Price = i }).ToList();
			GridControl grid = TextGrid(quotes);
			Assert.DoesNotContain("Q30|30", RowTexts(grid));
			((IScrollViewController)Rows(grid)).SetScrolledPosition(0, grid.RowHeight * 30);
			Pump();
			// After scrolling 30 row heights, Q30 is shown and Q0 is not.
			Assert.Contains("Q30|30", RowTexts(grid));
			Assert.DoesNotContain("Q0|0", RowTexts(grid));
			int tapped = -1;
			grid.RowTap += (s, e) => tapped = e.RowHandle;
			((IGestureRecognizerDelegate)grid).GestureRecognized(Gesture.SingleTap, At(Rows(grid), 150, grid.RowHeight * 0.5));
			// The tap at half a row height is taken against the scrolled content and hits handle
			// 30.
			Assert.Equal(30, tapped);
			// Scrolling to a row moves the scroll view itself.
			grid.ScrollToRowInit(5);
			Pump();
			// The scroll position counts from the top, so row 5 starts at 5 row heights.
			Assert.Equal(grid.RowHeight * 5, Rows(grid).ScrollY);
		}

		[Fact]
		public void DragScrollsTheUnfixedColumnsAndPinchResizesAColumn()
		{
			GridControl grid = new GridControl();
			// The fixed Name column (100) and Price (400) make 500 across a 360-wide grid, so the
			// unfixed part can move at most 500 - 360 = 140.
			grid.Columns.Add(new TextColumn { FieldName = "Name", Width = 100, FixedStyle = FixedStyle.Left });
			grid.Columns.Add(new NumberColumn { FieldName = "Price", Width = 400 });
			Show(grid, Quotes());
			IGestureRecognizerDelegate gestures = grid;
			// X of the price cell "2" in the top row, read again after each gesture.
			Func<double> priceX = () => Descendants<CellView>(Descendants<RowContainer>(grid).OrderBy(r => r.Y).First()).Single(c => ((LabelControl)c.Content).LabelText == "2").X;
			double x = priceX();
			// A drag that starts on the fixed column moves nothing.
			gestures.GestureRecognized(Gesture.HorisontalDrag, new DragGestureData { State = GestureState.Began, AffectedView = Rows(grid), Location = new Point(50, 5), Distanse = -50 });
			gestures.GestureRecognized(Gesture.HorisontalDrag, new DragGestureData { State = GestureState.Ended, AffectedView = Rows(grid) });
			// The drag began at x 50, inside the fixed column, so the price cell has not moved.
			Assert.Equal(x, priceX());
			gestures.GestureRecognized(Gesture.HorisontalDrag, new DragGestureData { State = GestureState.Began, AffectedView = Rows(grid), Location = new Point(150, 5), Distanse = -50 });
			// Starting at x 150, the -50 distance moves the price cell left by 50 at once.
			Assert.Equal(x - 50, priceX());
			// No further than the columns reach: 500 wide in 360.
			gestures.GestureRecognized(Gesture.HorisontalDrag, new DragGestureData { State = GestureState.SingleStepIteration, Distanse = -500 });
			gestures.GestureRecognized(Gesture.HorisontalDrag, new DragGestureData { State = GestureState.Ended });
			// A further -500 is clamped, so the total shift stops at 140.
			Assert.Equal(x - 140, priceX());

			// The pinch on the headers at x 150 lands on Price; ending at scale 1.5 gives 400 *
			// 1.5 = 600, and the fixed column stays 100.
			gestures.GestureRecognized(Gesture.Scale, new ScaleGestureData { State = GestureState.Began, AffectedView = grid.Headers, Location = new Point(150, 5), Scale = 1.5 });
			gestures.GestureRecognized(Gesture.Scale, new ScaleGestureData { State = GestureState.Ended, AffectedView = grid.Headers, Location = new Point(150, 5), Scale = 1 });
			Assert.Equal(600, grid.Columns[1].Width);
			Assert.Equal(100, grid.Columns[0].Width);
		}

		[Fact]
		public void DoubleTapEditsTheRowAndApplyWritesTheValues()
		{
			List<Quote> quotes = Quotes();
			GridControl grid = TextGrid(quotes);
			IGestureRecognizerDelegate gestures = grid;
			// A double tap at 1.5 row heights opens the editor for row 1, C.
			gestures.GestureRecognized(Gesture.DoubleTap, At(Rows(grid), 50, grid.RowHeight * 1.5));
			Assert.True(grid.IsEditingRowOpened);
			TextEditor name = Descendants<TextEditor>(grid).First(e => e.Text == "C");
			name.Text = "Z";
			// Editing the text leaves the source item unchanged until Apply.
			Assert.Equal("C", quotes[1].Name);
			SaveCancelEditingRowControl panel = grid.Children.OfType<SaveCancelEditingRowControl>().Single();
			Pump();
			Label apply = Descendants<Label>(panel).Single(l => l.Text == "Apply");
			// The tap goes to the grid's delegate with the panel as the view and the Apply label's
			// centre as the point.
			gestures.GestureRecognized(Gesture.SingleTap, At(panel, apply.Bounds.Center.X, apply.Bounds.Center.Y));
			Pump();
			Assert.False(grid.IsEditingRowOpened);
			Assert.Equal("Z", quotes[1].Name);
			// The shown row now reads the new name.
			Assert.Equal("Z|3", RowTexts(grid)[1]);
		}

		class RecordingGestureService : IGestureRecognizerService
		{
			/// <summary>
			/// Keeps the last delegate registered for each view, so a test can raise gestures on a
			/// given view such as a swipe button.
			/// </summary>
			public readonly Dictionary<View, IGestureRecognizerDelegate> Delegates = new Dictionary<View, IGestureRecognizerDelegate>();
			public void Register(View view, IGestureRecognizerDelegate recognizerDelegate, Gesture gestures) { Delegates[view] = recognizerDelegate; }
			public void RegisterTop(View view, IGestureRecognizerDelegate recognizerDelegate, Gesture gestures) { Delegates[view] = recognizerDelegate; }
			public void Unregister(View view) { Delegates.Remove(view); }
		}

		[Fact]
		public void SwipeShowsTheSwipeButtonsAndATapOnOneRaisesSwipeButtonClick()
		{
			RecordingGestureService service = new RecordingGestureService();
			// Installed before the grid is made, so the grid and its views register with it.
			GlobalServices.Instance.AddService<IGestureRecognizerService>(service);
			try
			{
				GridControl grid = TextGrid(Quotes());
				grid.LeftSwipeButtons.Add(new SwipeButtonInfo { ButtonName = "Delete" });
				SwipeButtonEventArgs clicked = null;
				grid.SwipeButtonClick += (s, e) => clicked = e;
				// A left swipe on the second row shows the one left swipe button.
				service.Delegates[Rows(grid)].GestureRecognized(Gesture.SwipeLeft, At(Rows(grid), 150, grid.RowHeight * 1.5));
				SwipeButton button = Descendants<SwipeButton>(grid).Single();
				// The tap on that button is handled and reports the swiped row, handle 1.
				Assert.True(service.Delegates[button].GestureRecognized(Gesture.SingleTap, At(button, 5, 5)));
				Assert.Equal(1, clicked.RowHandle);
				// A tap on a row puts the buttons away.
				service.Delegates[Rows(grid)].GestureRecognized(Gesture.SingleTap, At(Rows(grid), 150, 5));
				Assert.Empty(Descendants<SwipeButton>(grid));
			}
			finally
			{
				// Replaces the recording service with null even when a check fails, so later grids
				// do not register with it.
				GlobalServices.Instance.AddService<IGestureRecognizerService>(null);
			}
		}

		/// <summary>
		/// An empty ContentView serves as both display and header template, so the only
		/// LabelControl in a row comes from the number column.
		/// </summary>
		public class QuoteCell : ContentView
		{
		}

		[Fact]
		public void TemplateColumnWithFieldIDGetsCellDataAndFormatCellSetsTheValue()
		{
			GridControl grid = new GridControl();
			// Each header's BindingContext is a GridColumnData and each cell's is a CellData
			// carrying FieldID 0.
			grid.Columns.Add(new TemplateColumn
			{
				FieldID = 0,
				FixedStyle = FixedStyle.Left,
				Width = 136,
				DisplayTemplate = new DataTemplate(typeof(QuoteCell)),
				HeaderTemplate = new DataTemplate(typeof(QuoteCell)),
			});
			// This column has both FieldID 7 and FieldName "Price"; its cells show what FormatCell
			// sets, not the price.
			grid.Columns.Add(new NumberColumn { FieldID = 7, FieldName = "Price", Width = 80 });
			// Runs for each cell; only the FieldID 7 cells get "#" plus the quote's name.
			grid.FormatCell += cell => {
				CellData data = (CellData)cell.BindingContext;
				if (data.Index.FieldID == 7)
					data.Value = "#" + ((Quote)data.Source).Name;
			};
			List<Quote> quotes = Quotes();
			Show(grid, quotes);

			QuoteCell header = Descendants<QuoteCell>(grid.Headers).Single();
			Assert.Equal(0, ((GridColumnData)header.BindingContext).Column.FieldID);
			List<CellData> cells = Descendants<RowContainer>(grid).OrderBy(r => r.Y)
				.Select(r => (CellData)Descendants<QuoteCell>(r).Single().BindingContext).ToList();
			Assert.Equal(new[] { 0, 0, 0 }, cells.Select(c => c.Index.FieldID));
			// CellData.Source is the quote item itself, in list order B, C, A.
			Assert.Equal(quotes, cells.Select(c => c.Source));
			// A FieldID column reads no field: what FormatCell puts in the value is shown.
			Assert.Equal(new[] { "#B", "#C", "#A" }, Descendants<RowContainer>(grid).OrderBy(r => r.Y)
				.Select(r => Descendants<LabelControl>(r).Single().LabelText));
		}
	}
}
