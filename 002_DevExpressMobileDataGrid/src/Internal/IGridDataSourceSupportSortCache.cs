/*
 * Sort support for a data source: BeginSort and EndSort, plus PopulateColumnValues taking row
 * handles, a field name, a T[] values array and a visitor.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IGridDataSourceSupportSortCache {
        void BeginSort();
        void EndSort();
        void PopulateColumnValues<T>(int[] rowHandles, string fieldName, T[] values, IFieldValueVisitor fieldValueVisitor);
    }
}
