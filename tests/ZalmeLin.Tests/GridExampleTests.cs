/*
 * Drives a full GridControl through gestures and popup menus: a long tap on a header, the column
 * chooser, a long tap on a group row, and taps on the new-item row. It borrows GridControlTests'
 * non-public static helpers by name through reflection, so this class holds no grid setup of its
 * own. Sharing the "Grid commands" collection makes xUnit run these tests one after another with
 * the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Xamarin.Forms;
using Xunit;
using Quote = ZalmeLin.Tests.GridControlTests.Quote;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// The grid's jobs its example drives that the other grid tests leave out: the column menu's
	/// first item, the column chooser, the group row menu's summaries and the new-item row. On
	/// GridControlTests' platform and helpers.
	/// </summary>
	[Collection("Grid commands")]
	public class GridExampleTests
	{
		/// <summary>
		/// Every reflective lookup below goes through this type, so a helper renamed there breaks
		/// these tests at run time, not at compile time.
		/// </summary>
		static readonly Type Tests = typeof(GridControlTests);

		static GridExampleTests()
		{
			// Forces GridControlTests' static constructor to run before any of its helpers is
			// invoked from here.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(Tests.TypeHandle);
		}

		static object Call(string name, params object[] args)
		{
			// GetMethod throws AmbiguousMatchException if the name is overloaded. A missing helper
			// yields null and a NullReferenceException. Exceptions thrown by the helper come back
			// wrapped in TargetInvocationException.
			return Tests.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
		}

		static IEnumerable<T> Descendants<T>(Element element) where T : Element
		{
			// Closes the generic helper over T before invoking it, because a generic method can't
			// be invoked open.
			return (IEnumerable<T>)Tests.GetMethod("Descendants", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(typeof(T)).Invoke(null, new object[] { element });
		}

		static TapGestureData At(View view, Point point)
		{
			// The point is in the coordinates of the view that is passed in.
			return new TapGestureData { AffectedView = view, Location = point };
		}

		[Fact]
		public void ColumnMenuSortAscendingSorts()
		{
			// The rows are given in descending name order, so the ascending sort visibly reorders
			// them.
			GridControl grid = (GridControl)Call("TextGrid", new List<Quote> { new Quote { Name = "B", Price = 2 }, new Quote { Name = "A", Price = 1 } });
			PopupMenuView menu = null;
			// Captures the menu the long tap builds. If no menu is raised, it stays null and the
			// next click throws.
			grid.PopupMenuCustomization += (s, e) => menu = e.Menu;
			((IGestureRecognizerDelegate)grid).GestureRecognized(Gesture.LongTap, At(grid.Headers, new Point(50, 5)));
			menu.OnMenuItemClick(menu.Items.Single(i => i.Caption == "Sort Ascending"));
			Call("Pump");
			Assert.Equal(ColumnSortOrder.Ascending, grid.Columns[0].SortOrder);
			// Each row reads as its cells joined by "|".
			Assert.Equal(new[] { "A|1", "B|2" }, Call("RowTexts", grid));
		}

		[Fact]
		public void ColumnChooserHidesThePickedColumn()
		{
			GridControl grid = (GridControl)Call("TextGrid", new List<Quote> { new Quote { Name = "B", Price = 2 } });
			grid.ShowColumnChooser();
			PopupMenuView chooser = Descendants<PopupMenuView>(grid).Single();
			// Picking a column in the chooser hides it, which leaves only Price in the headers and
			// the cells.
			chooser.OnMenuItemClick(chooser.Items.Single(i => i.Caption == "Name"));
			Call("Pump");
			Assert.Equal(new[] { "Price" }, Descendants<Label>(grid.Headers).Select(l => l.Text));
			Assert.Equal(new[] { "2" }, Call("RowTexts", grid));
		}

		[Fact]
		public void GroupRowMenuSumShowsTheSumOnTheGroupRows()
		{
			// Both rows share the name B, so grouping by the first column gives one group row.
			GridControl grid = (GridControl)Call("TextGrid", new List<Quote> { new Quote { Name = "B", Price = 2 }, new Quote { Name = "B", Price = 3 } });
			grid.Columns[0].IsGrouped = true;
			Call("Pump");
			PopupMenuView menu = null;
			grid.PopupMenuCustomization += (s, e) => menu = e.Menu;
			((IGestureRecognizerDelegate)grid).GestureRecognized(Gesture.LongTap, At(grid.Children.OfType<ExtendedScrollView>().Single(), new Point(150, 5)));
			menu.OnMenuItemClick(menu.Items.Single(i => i.Caption == "Sum"));
			Call("Pump");
			// 2 + 3 = 5 is shown on the group row. Empty labels are dropped before comparing.
			Assert.Equal(new[] { "Name: B", "Sum: 5" }, Descendants<Label>(Descendants<GroupRowContainer>(grid).Single()).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)));
		}

		[Fact]
		public void TapOnTheNewItemRowOpensEditorsAndApplyAddsTheRow()
		{
			var quotes = new ObservableCollection<Quote> { new Quote { Name = "B", Price = 2 } };
			GridControl grid = new GridControl { IsNewItemRowVisible = true };
			// Both widths are fixed at 100, so a tap at x = 50 falls in the Name column.
			grid.Columns.Add(new TextColumn { FieldName = "Name", Width = 100 });
			grid.Columns.Add(new NumberColumn { FieldName = "Price", Width = 100 });
			// The total Sum shows the new row reaching the data: 2 + 5 = 7.
			grid.TotalSummaries.Add(new GridColumnSummary("Price") { Type = SummaryType.Sum });
			Call("Show", grid, quotes);
			IGestureRecognizerDelegate gestures = grid;
			NewItemRowContainer newItemRow = grid.Children.OfType<NewItemRowContainer>().Single();
			Assert.Equal("Tap here to add a new row", Descendants<LabelControl>(newItemRow).Single().LabelText);

			gestures.GestureRecognized(Gesture.SingleTap, At(newItemRow, new Point(50, 5)));
			Call("Pump");
			Assert.True(grid.IsEditingRowOpened);
			List<TextEditor> editors = Descendants<TextEditor>(newItemRow).ToList();
			editors[0].Text = "N";
			// The text is parsed into the double Price, and the later row text reads "5".
			editors[1].Text = "5";
			SaveCancelEditingRowControl panel = grid.Children.OfType<SaveCancelEditingRowControl>().Single();
			Call("Pump");
			Label apply = Descendants<Label>(panel).Single(l => l.Text == "Apply");
			// The Apply label's bounds are relative to the panel, so its centre is a valid tap
			// point on the panel.
			gestures.GestureRecognized(Gesture.SingleTap, At(panel, apply.Bounds.Center));
			Call("Pump");

			Assert.False(grid.IsEditingRowOpened);
			Assert.Equal("N", quotes[1].Name);
			Assert.Equal(new[] { "B|2", "N|5" }, Call("RowTexts", grid));
			Assert.Equal(7m, grid.TotalSummaries[0].SummaryValue);
			// After applying, the row goes back to its prompt.
			Assert.Equal("Tap here to add a new row", Descendants<LabelControl>(newItemRow).Single().LabelText);
		}
	}
}
