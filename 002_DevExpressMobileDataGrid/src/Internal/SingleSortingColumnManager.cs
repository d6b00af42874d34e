/*
 * Keeps at most one column sorted. When a column is added, or a column's sort order or sort index
 * changes, one column is chosen and every other column is cleared to index -1 with no order. Order
 * and index changes then regroup and resort the data.
 */
using DevExpress.Data;

namespace DevExpress.Mobile.DataGrid.Internal {
    internal class SingleSortingColumnManager : SortingColumnManager {
        public SingleSortingColumnManager(ISortGroupDataSettings dataController)
            : base(dataController) {
        }
        /// <summary>
        /// Picks the sorted column with the lowest SortIndex; with indices 2 and 0 it returns the
        /// second, and on a tie the later column wins because of &lt;=. It returns null when no
        /// column is sorted.
        /// </summary>
        GridColumn FindSortedColumn() {
            if(Columns == null)
                return null;
            GridColumn result = null;
            foreach(var column in Columns) {
                if(column.SortIndex != -1 && column.SortOrder != ColumnSortOrder.None) {
                    if(result == null || (result != null && column.SortIndex <= result.SortIndex))
                        result = column;
                }
            }
            return result;
        }
        void UpdateSortSettings(GridColumn sortedColumn) {
            if(Columns == null)
                return;
            // Nested calls made while the loop below writes column settings do nothing.
            if(!IsProcessing) {
                IsProcessing = true;
                // A null sortedColumn clears every column; the kept column gets SortIndex 1 and
                // keeps its SortOrder.
                foreach(var column in Columns) {
                    if(column != sortedColumn) {
                        column.SortIndex = -1;
                        column.SortOrder = ColumnSortOrder.None;
                    } else {
                        column.SortIndex = 1;
                    }
                }
                IsProcessing = false;
            }
        }
        /// <summary>
        /// Uses the first column in Columns order that has a sort order and is not grouped, or null
        /// when there is no such column.
        /// </summary>
        protected override SortDescriptor<IRowData> CreateSortComparer() {
            if(Columns != null) {
                foreach(var column in Columns) {
                    if(column.SortOrder != ColumnSortOrder.None && !column.IsGrouped) {
                        return column.SortComparer;
                    }
                }
            }
            return null;
        }
        protected override void SortOrderChanged(GridColumn sender, ColumnSortOrder sortOrder) {
            UpdateSortSettings(sender);
            GroupAndSortData();
        }
        protected override void SortIndexChanged(GridColumn sender, int sortIndex) {
            UpdateSortSettings(FindSortedColumn());
            GroupAndSortData();
        }

        protected override void PrepareSorting(GridColumn addedColumn) {
            if(addedColumn != null && (addedColumn.SortOrder != ColumnSortOrder.None)) {
                UpdateSortSettings(addedColumn);
            } else {
                UpdateSortSettings(FindSortedColumn());
            }
        }
    }
}
