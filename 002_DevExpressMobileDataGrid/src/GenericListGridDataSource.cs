using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// Rows of a list of T, read through typed rows. The list must also be an IList (List&lt;T&gt;,
	/// arrays and ObservableCollection&lt;T&gt; are).
	/// </summary>
	public class GenericListGridDataSource<T> : ObjectListGridDataSource {
		public GenericListGridDataSource(IList<T> list) {
			List = (IList)list;
		}
		public override IRowData GetRow(int rowHandle, IRowData reuseRow) {
			if(rowHandle < 0 || rowHandle >= RowCount)
				return null;
			T obj = (T)List[rowHandle];
			GenericRowData<T> row = reuseRow as GenericRowData<T>;
			if(row == null)
				return GenericRowData<T>.Create(obj, rowHandle, Cache);
			row.DataObject = obj;
			row.RowHandle = rowHandle;
			return row;
		}
		public override IEditableRowData CreateNewRow() {
			return GenericRowData<T>.Create(Activator.CreateInstance<T>(), int.MinValue, Cache);
		}
	}
}
