/*
 * Internal contract with setter-only sort and group descriptors over IRowData, plus property
 * accessor lookup by name.
 */
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	internal interface ISortGroupDataSettings {
		SortDescriptor<IRowData> Comparer { set; }
		GroupDescriptor<IRowData> GroupBy { set; }
		PropertyAccessor GetPropertyAccessor(string name);
	}
}
