/*
 * Supplies the grid's visible texts by id. A static constructor installs a global active-localizer
 * provider seeded with a new GridLocalizer, whose English table comes from PopulateStringTable,
 * and GetString reads through whichever localizer is active. SetResource stores a resource base
 * name and assembly in static fields, then replaces the active localizer with a GridResLocalizer
 * that keeps a new GridLocalizer behind it. Because the stored name is static, CreateResXLocalizer
 * on any instance returns a resource localizer once a name has been set, and the instance itself
 * before that.
 */
using System.Reflection;
using System.Resources;
using DevExpress.Utils.Localization;
using DevExpress.Utils.Localization.Internal;

namespace DevExpress.Mobile.DataGrid.Localization {
	/// <summary>
	/// The grid's texts: English by default; after SetResource, the named resource's text for
	/// each id, with English for the ids it lacks.
	/// </summary>
	public class GridLocalizer : XtraLocalizer<GridStringId> {
		/// <summary>
		/// Static, so one resource setting holds for every GridLocalizer instance.
		/// </summary>
		static string resourceName;
		static Assembly resourceAssembly;

		static GridLocalizer() {
			// A static constructor runs before any static member is used or an instance is made,
			// so GetString always finds an active localizer.
			SetActiveLocalizerProvider(new GlobalActiveLocalizerProvider<GridStringId>(CreateDefaultLocalizer()));
		}
		public static string GetString(GridStringId id) {
			// Reads whatever localizer was last made active, the English one or the one made by
			// SetResource.
			return Active.GetLocalizedString(id);
		}
		/// <summary>
		/// Makes the resource (base name, assembly) the source of the grid's texts.
		/// </summary>
		public static void SetResource(string name, Assembly assembly) {
			// Both fields must be set before CreateResXLocalizer runs, since it reads them; in the
			// other order it would still return the English localizer.
			resourceName = name;
			resourceAssembly = assembly;
			// Each call makes a new ResourceManager and a new English localizer behind it.
			Active = new GridLocalizer().CreateResXLocalizer();
		}
		public static void ResetCache() {
			// Only the active localizer is reset.
			Active.Reset();
		}
		public static XtraLocalizer<GridStringId> CreateDefaultLocalizer() {
			return new GridLocalizer();
		}
		public override XtraLocalizer<GridStringId> CreateResXLocalizer() {
			// No name has been set (or null was passed), so the English instance serves as its own
			// localizer.
			if(resourceName == null)
				return this;
			// The ResourceManager is built from the name and assembly stored at this moment.
			return new GridResLocalizer(new ResourceManager(resourceName, resourceAssembly), this);
		}
		/// <summary>
		/// Registers the English text for each id through AddString.
		/// </summary>
		protected override void PopulateStringTable() {
			AddString(GridStringId.Msg_ErrorInternalError, "Internal error");
			// Braces hold composite-format items filled in order from arguments, so a translation
			// of these ids should keep the same items.
			AddString(GridStringId.TotalSummaryDisplayFormat, "{0}: {1}");
			AddString(GridStringId.GroupSummaryDisplayFormat, "{0}: {1}");
			AddString(GridStringId.GroupCaptionDisplayFormat, "{0}: {1}");
			// A custom date format: the four-digit year of the value; the next line gives the full
			// month name, then the year.
			AddString(GridStringId.GroupIntervalYearDisplayFormat, "{0:yyyy}");
			AddString(GridStringId.GroupIntervalMonthDisplayFormat, "{0:MMMM yyyy}");
			AddString(GridStringId.GroupIntervalQuarterDisplayFormat, "Quarter {0}");
			AddString(GridStringId.GroupNameNull, "(Null)");
			AddString(GridStringId.NewItemRowCaption, "Tap here to add a new row");
			// All the interval names sit in one string, split by semicolons, so a translation has
			// to keep the separators and the number of names.
			AddString(GridStringId.GridOutlookIntervals, "Older;Last Month;Earlier this Month;Last Week;Earlier this Week;Yesterday;Today;Tomorrow;Later this Week;Next Week;Later this Month;Next Month;Beyond Next Month");
			AddString(GridStringId.Caption_On, "On");
			AddString(GridStringId.Caption_Off, "Off");
			AddString(GridStringId.Caption_Undefined, "Undefined");
			AddString(GridStringId.Caption_All, "All");
			AddString(GridStringId.MenuCmd_None, "None");
			AddString(GridStringId.MenuCmd_ColumnSortAscending, "Sort Ascending");
			AddString(GridStringId.MenuCmd_ColumnSortAscendingDescription, "Sorts the column in ascending order.");
			AddString(GridStringId.MenuCmd_ColumnSortDescending, "Sort Descending");
			AddString(GridStringId.MenuCmd_ColumnSortDescendingDescription, "Sorts the column in descending order.");
			AddString(GridStringId.MenuCmd_ColumnSortNone, "Clear Sorting");
			AddString(GridStringId.MenuCmd_ColumnSortNoneDescription, "Removes the column's sorting.");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryNone, "None");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryNoneDescription, "Removes the column's total summary.");
			AddString(GridStringId.MenuCmd_ColumnTotalSummarySum, "Sum");
			AddString(GridStringId.MenuCmd_ColumnTotalSummarySumDescription, "Shows the sum of the column's values.");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryMin, "Min");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryMinDescription, "Shows the least of the column's values.");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryMax, "Max");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryMaxDescription, "Shows the greatest of the column's values.");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryCount, "Count");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryCountDescription, "Shows the number of rows.");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryAverage, "Average");
			AddString(GridStringId.MenuCmd_ColumnTotalSummaryAverageDescription, "Shows the average of the column's values.");
			AddString(GridStringId.Caption_SummaryNone, "None");
			AddString(GridStringId.Caption_SummarySum, "Sum");
			AddString(GridStringId.Caption_SummaryMin, "Min");
			AddString(GridStringId.Caption_SummaryMax, "Max");
			AddString(GridStringId.Caption_SummaryCount, "Count");
			AddString(GridStringId.Caption_SummaryAverage, "Avg");
			AddString(GridStringId.Caption_SummaryCustom, "Custom");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryNone, "None");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryNoneDescription, "Removes the column's group summary.");
			AddString(GridStringId.MenuCmd_ColumnGroupSummarySum, "Sum");
			AddString(GridStringId.MenuCmd_ColumnGroupSummarySumDescription, "Shows the sum of the column's values in each group.");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryAverage, "Average");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryAverageDescription, "Shows the average of the column's values in each group.");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryMin, "Min");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryMinDescription, "Shows the least of the column's values in each group.");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryMax, "Max");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryMaxDescription, "Shows the greatest of the column's values in each group.");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryCount, "Count");
			AddString(GridStringId.MenuCmd_ColumnGroupSummaryCountDescription, "Shows the number of rows in each group.");
			AddString(GridStringId.MenuCmd_ColumnGroup, "Group by {0}");
			AddString(GridStringId.MenuCmd_ColumnGroupDescription, "Groups the rows by this column.");
			AddString(GridStringId.MenuCmd_ColumnGroupNone, "Ungroup");
			AddString(GridStringId.MenuCmd_ColumnGroupNoneDescription, "Removes all grouping.");
			AddString(GridStringId.MenuCmd_DataRowEdit, "Edit");
			AddString(GridStringId.MenuCmd_DataRowEditDescription, "Edits the row.");
			AddString(GridStringId.MenuCmd_DataRowDelete, "Delete");
			AddString(GridStringId.MenuCmd_DataRowDeleteDescription, "Deletes the row.");
			AddString(GridStringId.MenuCmd_GroupsExpandAll, "Expand All");
			AddString(GridStringId.MenuCmd_GroupsExpandAllDescription, "Expands all groups.");
			AddString(GridStringId.MenuCmd_GroupsCollapseAll, "Collapse All");
			AddString(GridStringId.MenuCmd_GroupsCollapseAllDescription, "Collapses all groups.");
			AddString(GridStringId.MenuCmd_ShowColumnChooser, "Column Chooser");
			AddString(GridStringId.MenuCmd_ShowColumnChooserDescription, "Shows or hides columns.");
			AddString(GridStringId.MenuCmd_CloseMenu, "Close");
			AddString(GridStringId.MenuCmd_CloseMenuDescription, "Closes the menu.");
			AddString(GridStringId.DialogForm_ButtonOk, "OK");
			AddString(GridStringId.DialogForm_ButtonCancel, "Cancel");
			AddString(GridStringId.ColumnChooserDlg_LabelCaption, "Columns");
			AddString(GridStringId.EditingForm_LabelCaption, "Edit Row");
			AddString(GridStringId.EditingRow_ButtonCancel, "Cancel");
			AddString(GridStringId.EditingRow_ButtonApply, "Apply");
			AddString(GridStringId.IOS_PullToRefresh_Updating, "Updating...");
			AddString(GridStringId.LoadMore_Row_Label, "Load More");
		}
	}
	/// <summary>
	/// The grid's texts read from a resource, with the English localizer behind it.
	/// </summary>
	class GridResLocalizer : XtraResXLocalizer<GridStringId> {
		readonly ResourceManager manager;
		/// <summary>
		/// The English localizer is handed to the base class, so it sits behind the resource texts.
		/// </summary>
		public GridResLocalizer(ResourceManager manager, GridLocalizer embeddedLocalizer) : base(embeddedLocalizer) {
			this.manager = manager;
		}
		protected override ResourceManager CreateResourceManagerCore() {
			// Returns the manager given to the constructor instead of building one, so the name
			// and assembly in use are those stored when SetResource ran.
			return manager;
		}
	}
}
