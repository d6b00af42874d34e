/*
 * Checks the grid's column commands and its localizer. Each test gets a fresh grid with a text, a
 * number and an image column. State points the grid's CommandColumn at a column, creates the
 * command and packs its enabled, visible and checked flags and its caption into one string.
 * Execute does the same but runs the command. A command acts on the CommandColumn set before
 * CreateCommand, so both helpers set it first. The localizer test replaces a global localizer and
 * restores it afterwards.
 */
using DevExpress.Data;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Commands;
using DevExpress.Mobile.DataGrid.Localization;
using DevExpress.Utils.Commands;
using DevExpress.Utils.Localization;
using Xunit;

namespace ZalmeLin.Tests
{
	/// <summary>
	/// Grid tests share Xamarin.Forms' one global platform, so these run alone, on the platform
	/// GridControlTests installs.
	/// </summary>
	[CollectionDefinition("Grid commands", DisableParallelization = true)]
	public class GridCommandsCollection { }

	/// <summary>
	/// Tests in this collection run one at a time rather than alongside each other.
	/// </summary>
	[Collection("Grid commands")]
	public class GridCommandTests
	{
		static GridCommandTests()
		{
			// Forces GridControlTests' static constructor to run, so the platform it installs
			// exists before any grid here is built.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GridControlTests).TypeHandle);
		}

		/// <summary>
		/// xUnit creates a new instance for each test, so every test starts with its own grid and
		/// columns.
		/// </summary>
		readonly GridControl grid = new GridControl();
		readonly GridColumn name = new TextColumn { FieldName = "Name" };
		readonly GridColumn price = new NumberColumn { FieldName = "Price" };
		readonly GridColumn logo = new ImageColumn { FieldName = "Logo" };

		public GridCommandTests()
		{
			grid.Columns.Add(name);
			grid.Columns.Add(price);
			grid.Columns.Add(logo);
		}

		/// <summary>
		/// The command's state for the column (enabled, visible, checked) and its caption.
		/// </summary>
		string State(GridCommandId id, GridColumn column)
		{
			grid.CommandColumn = column;
			GridCommand command = grid.CreateCommand(id);
			// The default state is only a blank; UpdateUIState fills it from the command's view of
			// the current column.
			ICommandUIState state = command.CreateDefaultCommandUIState();
			command.UpdateUIState(state);
			return string.Format("{0} {1} {2} {3}", state.Enabled, state.Visible, state.Checked, command.MenuCaption);
		}

		void Execute(GridCommandId id, GridColumn column)
		{
			grid.CommandColumn = column;
			grid.CreateCommand(id).Execute();
		}

		[Fact]
		public void SortCommandsCheckTheColumnsOrderAndHideWhereSortingIsBarred()
		{
			price.SortOrder = ColumnSortOrder.Ascending;
			Assert.Equal("True True True Sort Ascending", State(GridCommandId.ColumnSortAscending, price));
			Assert.Equal("True True False Sort Descending", State(GridCommandId.ColumnSortDescending, price));
			// The image column gets no sort command, and executing one on it leaves its order at
			// None.
			Assert.Equal("False False False Sort Ascending", State(GridCommandId.ColumnSortAscending, logo));
			Execute(GridCommandId.ColumnSortDescending, name);
			Execute(GridCommandId.ColumnSortDescending, logo);
			Assert.Equal(ColumnSortOrder.Descending, name.SortOrder);
			Assert.Equal(ColumnSortOrder.None, logo.SortOrder);
		}

		[Fact]
		public void SummaryCommandsCheckTheColumnsSummaryAndChangeItInPlace()
		{
			// A summary is tied to its column by field name, here Price.
			grid.TotalSummaries.Add(new GridColumnSummary("Price") { Type = SummaryType.Sum });
			Assert.Equal("True True True Sum", State(GridCommandId.ColumnTotalSummarySum, price));
			// None is unchecked because Price has a Sum, while Name, which has no summary, shows
			// None checked.
			Assert.Equal("True True False None", State(GridCommandId.ColumnTotalSummaryNone, price));
			Assert.Equal("True True True None", State(GridCommandId.ColumnTotalSummaryNone, name));
			Execute(GridCommandId.ColumnTotalSummaryAverage, price);
			// Average replaces the Sum rather than adding a second entry.
			Assert.Equal(SummaryType.Average, Assert.Single(grid.TotalSummaries).Type);
			Execute(GridCommandId.ColumnTotalSummaryNone, price);
			Assert.Empty(grid.TotalSummaries);

			// Group summaries too are kept per column: another column's stays.
			grid.GroupSummaries.Add(new GridColumnSummary("Name") { Type = SummaryType.Count });
			Execute(GridCommandId.ColumnGroupSummarySum, price);
			// Two entries: Name's Count stays beside Price's new Sum.
			Assert.Equal(2, grid.GroupSummaries.Count);
			Execute(GridCommandId.ColumnGroupSummaryNone, price);
			Assert.Equal("Name", Assert.Single(grid.GroupSummaries).FieldName);
		}

		[Fact]
		public void GroupCommandsNameTheColumnAndUngroupShowsOnlyWhileGrouped()
		{
			Assert.Equal("True True False Group by Name", State(GridCommandId.ColumnGroup, name));
			Assert.Equal("False False True Ungroup", State(GridCommandId.ColumnGroupNone, name));
			Assert.Equal("False False False Group by Logo", State(GridCommandId.ColumnGroup, logo));
			Execute(GridCommandId.ColumnGroup, name);
			Assert.True(name.IsGrouped);
			Assert.Equal("True True True Group by Name", State(GridCommandId.ColumnGroup, name));
			// Once Name is grouped, Ungroup is enabled and visible even when another column is the
			// command column.
			Assert.Equal("True True True Ungroup", State(GridCommandId.ColumnGroupNone, price));
		}

		[Fact]
		public void GridLocalizerGivesTheResourceTextElseEnglish()
		{
			// Active is global, so it is saved and restored in finally, leaving the default
			// English for other tests.
			XtraLocalizer<GridStringId> saved = XtraLocalizer<GridStringId>.Active;
			try {
				GridLocalizer.SetResource("ZalmeLin.Tests.GridLocalizerTestRes", typeof(GridCommandTests).Assembly);
				Assert.Equal("升序", GridLocalizer.GetString(GridStringId.MenuCmd_ColumnSortAscending));
				// A key the resource lacks, then a resource that is missing altogether.
				Assert.Equal("Sort Descending", GridLocalizer.GetString(GridStringId.MenuCmd_ColumnSortDescending));
				// A resource name that does not exist falls back to the English captions.
				GridLocalizer.SetResource("ZalmeLin.Tests.NoSuchRes", typeof(GridCommandTests).Assembly);
				Assert.Equal("Sort Ascending", GridLocalizer.GetString(GridStringId.MenuCmd_ColumnSortAscending));
			} finally {
				XtraLocalizer<GridStringId>.Active = saved;
			}
		}
	}
}
