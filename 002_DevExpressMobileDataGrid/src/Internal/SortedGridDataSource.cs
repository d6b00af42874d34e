/*
 * Avoids a full resort when only the sort direction of a single column changes. If the new
 * descriptor has the same ascending comparer, it is swapped in and the existing index map is
 * reused. The map is wrapped in a ReverseOrderedList for a descending order, unwrapped for an
 * ascending one, or reset when the order is None. Any other change goes to the base class.
 */
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class SortedGridDataSource : SortedGridDataSourceBase {
        protected override void AssignSortDescriptor(SortDescriptor<IRowData> value) {
            if(Comparer == null || value == null) {
                base.AssignSortDescriptor(value);
                return;
            }
            if(Comparer.AscendingComparer != value.AscendingComparer) {
                base.AssignSortDescriptor(value);
            } else {
                SetSortDescriptorCore(value);
                OnSortParametersChanged();
            }
        }
        void OnSortParametersChanged() {
            if(IndexMap == null)
                return;
            if(!Comparer.IsSingleColumn)
                ResetIndexMap();
            else {
                if(Comparer.SortOrder == DevExpress.Data.ColumnSortOrder.None) {
                    // Turns the selected position into the row it points at before the reset; a
                    // negative value means no selection and is kept as it is.
                    int selectedRow = SelectedRow >= 0 ? IndexMap[SelectedRow] : SelectedRow;
                    ResetIndexMap();
                    SelectedRow = selectedRow;
                } else {
                    ReverseIndexMap();
                }
            }
        }
        void ReverseIndexMap() {
            if(IndexMap == null)
                return;
            var newList = CreateReversedIndexMapIfNeed(IndexMap);
            // The type differs only when a wrapper was added or removed, meaning the direction
            // flipped; position p then becomes Count - p - 1, so position 2 of 10 moves to 7.
            if(newList.GetType() != IndexMap.GetType() && SelectedRow  >= 0)
                SelectedRow = IndexMap.Count - SelectedRow - 1;
            ReplaceIndexMap(newList);
        }
        /// <summary>
        /// Unwraps a reversed map for Ascending and wraps a plain map for any other order; a map
        /// already in the matching form is returned unchanged.
        /// </summary>
        IList<int> CreateReversedIndexMapIfNeed(IList<int> map) {
            if(map == null)
                return null;
            ReverseOrderedList<int> reverseList = map as ReverseOrderedList<int>;
            if(reverseList != null) {
                if(Comparer.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending)
                    return reverseList.OriginalList;
                else
                    return map;
            } else {
                if(Comparer.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending)
                    return map;
                else
                    return new ReverseOrderedList<int>(map);
            }
        }
        protected override CreateIndexMapResult CreateIndexMap() {
            var result = base.CreateIndexMap();
            if(Comparer != null && Comparer.IsSingleColumn) {
                IList<int> newList = CreateReversedIndexMapIfNeed(result.IndexMap);
                if(newList.GetType() != result.IndexMap.GetType() && result.NewSelectionRow >= 0)
                    result.NewSelectionRow = newList.Count - result.NewSelectionRow - 1;
                result.IndexMap = newList;
            }
            return result;
        }
        protected internal override IComparer<int> CreateComparer(bool compareRowHandles) {
            if(DataSource == null || Comparer == null) return null;
            // Always compares in ascending order; descending order comes from reversing the
            // resulting map.
            return new SortedGridDataSourceBase.RowComparer() { DataSource = DataSource, Comparer = Comparer.AscendingComparer };
        }
    }
}
