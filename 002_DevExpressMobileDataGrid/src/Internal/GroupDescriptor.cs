using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// A sort descriptor that also splits rows into groups: rows that compare equal share a
	/// group, whose value GetGroupValue gives.
	/// </summary>
	public class GroupDescriptor<T> : SortDescriptor<T>, IComparer<T> {
		public virtual object GetGroupValue(T rowData) {
			IRowData row = rowData as IRowData;
			return row == null ? null : row.GetFieldValue(FieldName);
		}
		public virtual int Compare(T firstValue, T secondValue) {
			return Comparer.Compare(firstValue, secondValue);
		}
	}
}
