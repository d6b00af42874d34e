/*
 * Tests the grid's data layer with no views. A small Grid wrapper puts a GridDataController over
 * an observable list of five quotes. It adds one column per field and hands the columns to
 * SortingColumnManager. Each test then changes a column's SortOrder, SortIndex or IsGrouped and
 * reads the row order back as a string of names. Later tests add summaries, collapse groups, edit
 * the source list and move the selection, and check that the controller follows each change while
 * the list is live.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;

namespace ZalmeLin.Tests {
	/// <summary>
	/// Forms' platform and the grid's dispatcher are static: these tests run alone, not beside
	/// tests that set or pump them.
	/// </summary>
	[CollectionDefinition("GridData", DisableParallelization = true)]
	public class GridDataCollection {
	}
	/// <summary>
	/// The grid's data layer as GridControl drives it: columns handed to the sorting manager,
	/// which sets the controller's sort and group descriptors.
	/// </summary>
	[Collection("GridData")]
	public class GridDataTests {
		/// <summary>
		/// Volume is nullable so that one row (C) carries null, which lets the Count summaries with
		/// and without IgnoreNullValues give different results.
		/// </summary>
		public class Quote {
			public string Name { get; set; }
			public string Market { get; set; }
			public double Price { get; set; }
			public int? Volume { get; set; }
			public DateTime Listed { get; set; }
		}
		/// <summary>
		/// Sorting and selection ask Forms for the platform; where no test has set one, this one
		/// runs main-thread work at once and reports Android.
		/// </summary>
		public class RunAtOncePlatform : DispatchProxy {
			/// <summary>
			/// DispatchProxy sends every IPlatformServices member here. BeginInvokeOnMainThread
			/// runs its action at once on the calling thread, so sort and selection work is done
			/// before the setter returns.
			/// </summary>
			protected override object Invoke(MethodInfo method, object[] args) {
				if(method.Name == "BeginInvokeOnMainThread")
					((Action)args[0])();
				if(method.Name == "get_RuntimePlatform")
					return Device.Android;
				// Any other member returns default(T) for value types and null for reference types
				// and void. A BeginInvokeOnMainThread call also ends here and returns null.
				return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
			}
		}
		/// <summary>
		/// Assert.NotNull only probes the property: reading it throws InvalidOperationException
		/// when no platform is set, and the catch then installs the proxy. A platform set earlier
		/// by other code is kept.
		/// </summary>
		static GridDataTests() {
			try {
				Assert.NotNull(Device.PlatformServices);
			} catch(InvalidOperationException) {
				Device.PlatformServices = DispatchProxy.Create<Xamarin.Forms.Internals.IPlatformServices, RunAtOncePlatform>();
			}
		}
		/// <summary>
		/// Builds a fresh list on each call, because tests add and remove items. Prices are A 3, B
		/// 1, C 5, D 4, E 2. A, C and E trade on SH; B and D on SZ.
		/// </summary>
		static ObservableCollection<Quote> Quotes() {
			return new ObservableCollection<Quote> {
				new Quote { Name = "A", Market = "SH", Price = 3, Volume = 10, Listed = new DateTime(2024, 5, 1) },
				new Quote { Name = "B", Market = "SZ", Price = 1, Volume = 20, Listed = new DateTime(2023, 1, 9) },
				new Quote { Name = "C", Market = "SH", Price = 5, Volume = null, Listed = new DateTime(2024, 2, 3) },
				new Quote { Name = "D", Market = "SZ", Price = 4, Volume = 40, Listed = new DateTime(2023, 12, 31) },
				new Quote { Name = "E", Market = "SH", Price = 2, Volume = 50, Listed = new DateTime(2024, 1, 1) },
			};
		}
		/// <summary>
		/// Wires the controller and columns the way GridControl does, minus the views.
		/// </summary>
		class Grid {
			public readonly GridDataController Controller = new GridDataController();
			public readonly GridColumnCollection Columns = new GridColumnCollection();
			public Grid(IList<Quote> quotes, GridSortMode sortMode) {
				// An ObservableCollection is passed, and the tests rely on adds and removes on it
				// reaching the controller without further calls.
				Controller.DataSource = GridDataSourceFactory.Instance.Create(quotes);
				foreach(string field in new[] { "Name", "Market" })
					Columns.Add(new TextColumn { FieldName = field });
				foreach(string field in new[] { "Price", "Volume" })
					Columns.Add(new NumberColumn { FieldName = field });
				Columns.Add(new DateColumn { FieldName = "Listed" });
				// The manager watches the collection, so a column added after this call (as in the
				// first test) still drives sorting.
				SortingColumnManager.Create(Columns, Controller, sortMode, true);
			}
			/// <summary>
			/// First returns the first column with the field, so after a second Price column is
			/// added this still finds the NumberColumn. It throws if no column matches.
			/// </summary>
			public GridColumn this[string field] { get { return Columns.First(c => c.FieldName == field); } }
			public string Names() {
				// Walks data row handles 0 to RowCount-1. Group rows use negative handles, so they
				// never appear, and rows under a collapsed group are still listed.
				return string.Concat(Enumerable.Range(0, Controller.RowCount).Select(i => ((Quote)Controller.GetRow(i, null).DataObject).Name));
			}
			public string Selected() {
				// Name of the row at the selected handle, which lets a test check that the
				// selection follows its item rather than its position.
				return ((Quote)Controller.GetRow(Controller.SelectedRow, null).DataObject).Name;
			}
		}
		[Fact]
		public void SortsByColumnAscendingThenDescending() {
			var grid = new Grid(Quotes(), GridSortMode.Single);
			// Ascending price gives B1 E2 A3 D4 C5, which is "BEADC".
			grid["Price"].SortOrder = ColumnSortOrder.Ascending;
			Assert.Equal("BEADC", grid.Names());
			grid["Price"].SortOrder = ColumnSortOrder.Descending;
			Assert.Equal("CDAEB", grid.Names());
			// In Single mode, sorting by Name clears Price's sort, so only the name order applies.
			grid["Name"].SortOrder = ColumnSortOrder.Descending;
			Assert.Equal(ColumnSortOrder.None, grid["Price"].SortOrder);
			Assert.Equal("EDCBA", grid.Names());
			grid["Name"].SortOrder = ColumnSortOrder.None;
			// With no column sorted, rows come back in source order.
			Assert.Equal("ABCDE", grid.Names());
			// A text column over a number field sorts by the numbers.
			var price = new TextColumn { FieldName = "Price" };
			grid.Columns.Add(price);
			price.SortOrder = ColumnSortOrder.Ascending;
			Assert.Equal("BEADC", grid.Names());
		}
		[Fact]
		public void SortsByTypedValuesOfSeveralColumnsInTurn() {
			// In Multiple mode each newly sorted column is appended: Market gets SortIndex 0 and
			// Price 1.
			var grid = new Grid(Quotes(), GridSortMode.Multiple);
			grid["Market"].SortOrder = ColumnSortOrder.Ascending;
			grid["Price"].SortOrder = ColumnSortOrder.Descending;
			Assert.Equal(new[] { 0, 1 }, new[] { grid["Market"].SortIndex, grid["Price"].SortIndex });
			// Market ascending, then price descending inside each market: SH gives C5 A3 E2 and SZ
			// gives D4 B1.
			Assert.Equal("CAEDB", grid.Names());
			// Moving Price to index 0 pushes Market to 1. Prices are all distinct, so the order is
			// simply price descending.
			grid["Price"].SortIndex = 0;
			Assert.Equal(new[] { 1, 0 }, new[] { grid["Market"].SortIndex, grid["Price"].SortIndex });
			Assert.Equal("CDAEB", grid.Names());
		}
		[Fact]
		public void GroupsByColumnAndCollapsesAndExpands() {
			var quotes = Quotes();
			var grid = new Grid(quotes, GridSortMode.Single);
			var controller = grid.Controller;
			grid["Price"].SortOrder = ColumnSortOrder.Ascending;
			// Groups are ordered by value, so SH takes group handle ~0 (-1) and SZ takes ~1 (-2).
			// Rows inside each group keep the price sort: SH gives E A C and SZ gives B D.
			grid["Market"].IsGrouped = true;
			Assert.Equal(2, controller.GroupCount);
			Assert.Equal("EACBD", grid.Names());
			// SZ's rows sit at data handles 3 and 4. GetGroupInfo on a data handle returns the
			// same info object as its group handle.
			IGroupInfo sz = controller.GetGroupInfo(~1);
			Assert.Equal(new object[] { "SZ", 3, 4, ~1 }, new object[] { sz.Value, sz.FirstRowHandle, sz.LastRowHandle, sz.GroupRowHandle });
			Assert.Same(sz, controller.GetGroupInfo(4));
			Assert.True(controller.IsGroupRow(~0));
			Assert.False(controller.IsGroupRow(0));

			var events = new List<string>();
			// The Collapsing handler vetoes ~0 through Allow, so only ~1 raises Collapsed. No
			// expanding handler is hooked.
			controller.GroupRowCollapsing += (s, e) => { events.Add("collapsing " + e.RowHandle); e.Allow = e.RowHandle != ~0; };
			controller.GroupRowCollapsed += (s, e) => events.Add("collapsed " + e.RowHandle);
			controller.GroupRowExpanded += (s, e) => events.Add("expanded " + e.RowHandle);
			controller.CollapseGroup(~1, true);
			controller.CollapseGroup(~0, true);
			Assert.True(controller.IsGroupCollapsed(~1));
			Assert.False(controller.IsGroupCollapsed(~0));
			// CollapseAllGroups(false) expands every group. Only ~1 was collapsed, so only
			// "expanded -2" is logged.
			controller.CollapseAllGroups(false);
			Assert.False(controller.IsGroupCollapsed(~1));
			Assert.Equal(new[] { "collapsing -2", "collapsed -2", "collapsing -1", "expanded -2" }, events);
			// A group keeps its state while rows come and go under it.
			controller.CollapseGroup(~1, true);
			// F joins SZ with price 0, so the SZ group becomes F B D. Its collapsed state is kept.
			quotes.Add(new Quote { Name = "F", Market = "SZ", Price = 0 });
			Assert.True(controller.IsGroupCollapsed(~1));
			Assert.Equal("EACFBD", grid.Names());
			// With the grouping removed, the price sort alone gives F0 B1 E2 A3 D4 C5.
			grid["Market"].IsGrouped = false;
			Assert.Equal(0, controller.GroupCount);
			Assert.Equal("FBEADC", grid.Names());
		}
		[Fact]
		public void GroupsDatesByYearAndByRange() {
			var quotes = Quotes();
			var grid = new Grid(quotes, GridSortMode.Single);
			grid["Listed"].GroupInterval = ColumnGroupInterval.DateYear;
			grid["Listed"].IsGrouped = true;
			// Year groups carry the year as a string. With no sort, the rows in each group keep
			// source order: B D, then A C E.
			Assert.Equal(new object[] { "2023", "2024" }, new[] { grid.Controller.GetGroupInfo(~0).Value, grid.Controller.GetGroupInfo(~1).Value });
			Assert.Equal("BDACE", grid.Names());
			// A range is named by its place in the localized list of ranges.
			quotes.Add(new Quote { Name = "F", Listed = DateTime.Today });
			quotes.Add(new Quote { Name = "G", Listed = DateTime.Today.AddYears(1) });
			grid["Listed"].GroupInterval = ColumnGroupInterval.DateRange;
			Assert.Equal(new object[] { "Older", "Today", "Beyond Next Month" }, new[] { ~0, ~1, ~2 }.Select(h => grid.Controller.GetGroupInfo(h).Value));
		}
		/// <summary>
		/// The expected arrays in the summary tests list their values in this order.
		/// </summary>
		static readonly SummaryType[] Kinds = { SummaryType.Sum, SummaryType.Min, SummaryType.Max, SummaryType.Average, SummaryType.Count };
		[Fact]
		public void ComputesTotalSummariesOfEachKind() {
			var quotes = Quotes();
			var controller = new Grid(quotes, GridSortMode.Single).Controller;
			foreach(SummaryType type in Kinds)
				controller.TotalSummaries.Add(new GridColumnSummary("Volume") { Type = type });
			controller.TotalSummaries.Add(new GridColumnSummary("Volume") { Type = SummaryType.Count, IgnoreNullValues = true });
			// Over the volumes 10, 20, null, 40 and 50, Sum and Average come back as decimal,
			// while Min and Max keep the field's int type. Average is 120 / 5 = 24, counting the
			// null row. Count is 5, or 4 when nulls are ignored.
			Assert.Equal(new object[] { 120m, 10, 50, 24m, 5, 4 }, controller.TotalSummaries.Select(s => s.SummaryValue).ToArray());
			// The cell reads its summary each time its text is requested, so later source and type
			// changes show up without rebuilding it. "N1" gives one decimal place.
			var cell = new TotalSummaryItemData(controller.TotalSummaries[0], "N1");
			Assert.Equal("Sum: 120.0", cell.SummaryText);
			quotes.RemoveAt(0);
			Assert.Equal("Sum: 110.0", cell.SummaryText);
			// With A's 10 gone, the volumes are 20, null, 40 and 50: the sum is 110, the average
			// is 110 / 4 = 27.5 and the non-null count is 3.
			Assert.Equal(new object[] { 110m, 20, 50, 27.5m, 4, 3 }, controller.TotalSummaries.Select(s => s.SummaryValue).ToArray());
			controller.TotalSummaries[0].Type = SummaryType.Max;
			Assert.Equal("Max: 50.0", cell.SummaryText);
			// A Custom summary takes whatever the handler sets. Here that is the field name plus
			// the 4 rows left.
			controller.CalculateCustomSummary += (s, e) => e.Value = e.Summary.FieldName + controller.RowCount;
			controller.TotalSummaries[0].Type = SummaryType.Custom;
			Assert.Equal("Volume4", controller.TotalSummaries[0].SummaryValue);
		}
		[Fact]
		public void ComputesGroupSummariesOfEachKind() {
			var grid = new Grid(Quotes(), GridSortMode.Single);
			grid["Market"].IsGrouped = true;
			foreach(SummaryType type in Kinds)
				grid.Controller.GroupSummaries.Add(new GridColumnSummary("Price") { Type = type });
			// SH's prices are 3, 5 and 2: the sum is 10, the average is 10/3 and the count is 3.
			// Min and Max come back as double, the field's type, while Sum and Average are
			// decimal.
			Assert.Equal(new object[] { 10m, 2d, 5d, 10m / 3, 3 }, grid.Controller.GetGroupInfo(~0).Summaries.Select(s => s.SummaryValue).ToArray());
			Assert.Equal(new object[] { 5m, 1d, 4d, 2.5m, 2 }, grid.Controller.GetGroupInfo(~1).Summaries.Select(s => s.SummaryValue).ToArray());
		}
		[Fact]
		public void RowAddedOrRemovedInSourceShowsUpWithSelectionKept() {
			var quotes = Quotes();
			var grid = new Grid(quotes, GridSortMode.Single);
			// With no sort, row 2 is C.
			grid.Controller.SelectedRow = 2;
			// The insert shifts C to row 3, but the selection stays on C.
			quotes.Insert(0, new Quote { Name = "G", Price = 9 });
			Assert.Equal("C", grid.Selected());
			quotes.RemoveAt(0);
			Assert.Equal("C", grid.Selected());
			// Descending order is the ascending map read back to front; new rows go into it.
			grid["Price"].SortOrder = ColumnSortOrder.Descending;
			Assert.Equal("C", grid.Selected());
			grid.Controller.SelectedRow = 2;
			Assert.Equal("A", grid.Selected());
			quotes.Insert(0, new Quote { Name = "F", Price = 0.5 });
			quotes.Insert(0, new Quote { Name = "H", Price = 3.5 });
			// H3.5 lands between D4 and A3, and F0.5 lands last.
			Assert.Equal("CDHAEBF", grid.Names());
			Assert.Equal("A", grid.Selected());
			// The source now reads H F A B C D E, so index 3 removes B.
			quotes.RemoveAt(3);
			Assert.Equal("CDHAEF", grid.Names());
			Assert.Equal("A", grid.Selected());
			// DeleteRow takes a row handle, not a source index, so row 0 removes C.
			grid.Controller.DeleteRow(0);
			Assert.Equal("DHAEF", grid.Names());
			Assert.Equal("A", grid.Selected());
		}
	}
}
