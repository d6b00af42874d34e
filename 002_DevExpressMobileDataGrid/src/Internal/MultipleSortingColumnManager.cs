using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Sorts by every sorted column in SortIndex order. Sort indexes are kept consecutive from 0;
	/// a column that gets a sort order goes last, one that loses it drops out, and one given a
	/// sort index takes that place ahead of the column that had it.
	/// </summary>
	internal class MultipleSortingColumnManager : SortingColumnManager {
		public MultipleSortingColumnManager(ISortGroupDataSettings dataController)
			: base(dataController) {
		}
		List<GridColumn> GetSortedColumns(GridColumn lastColumn, GridColumn movedColumn) {
			var result = new List<GridColumn>();
			if(Columns == null)
				return result;
			foreach(var column in Columns) {
				if(column.SortOrder != ColumnSortOrder.None && column != lastColumn)
					result.Add(column);
			}
			// A column without an index yet sorts after those that have one.
			result = result.OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ThenBy(c => c == movedColumn ? 0 : 1).ToList();
			if(lastColumn != null && lastColumn.SortOrder != ColumnSortOrder.None)
				result.Add(lastColumn);
			return result;
		}
		void UpdateSortIndexes(GridColumn lastColumn, GridColumn movedColumn) {
			if(Columns == null || IsProcessing)
				return;
			IsProcessing = true;
			List<GridColumn> sortedColumns = GetSortedColumns(lastColumn, movedColumn);
			foreach(var column in Columns) {
				if(!sortedColumns.Contains(column))
					column.SortIndex = -1;
			}
			for(int i = 0; i < sortedColumns.Count; i++)
				sortedColumns[i].SortIndex = i;
			IsProcessing = false;
		}
		protected override SortDescriptor<IRowData> CreateSortComparer() {
			var descriptors = GetSortedColumns(null, null).Where(c => !c.IsGrouped).Select(c => c.SortComparer).ToList();
			if(descriptors.Count == 0)
				return null;
			if(descriptors.Count == 1)
				return descriptors[0];
			return new SortDescriptor<IRowData>(descriptors);
		}
		protected override void SortOrderChanged(GridColumn sender, ColumnSortOrder sortOrder) {
			if(IsProcessing)
				return;
			// A column that already has an index keeps its place when only its direction changes.
			UpdateSortIndexes(sender.SortIndex < 0 ? sender : null, null);
			GroupAndSortData();
		}
		protected override void SortIndexChanged(GridColumn sender, int sortIndex) {
			if(IsProcessing)
				return;
			UpdateSortIndexes(null, sender);
			GroupAndSortData();
		}
		protected override void PrepareSorting(GridColumn addedColumn) {
			UpdateSortIndexes(addedColumn != null && addedColumn.SortIndex < 0 ? addedColumn : null, null);
		}
	}
}
