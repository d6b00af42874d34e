/*
 * Turns an arbitrary object into a grid data source through a lazily created shared instance. Null
 * or unsupported objects give null. An IGridDataSource is returned as-is before the IList check,
 * and any other IList is wrapped.
 */
using System.Collections;

namespace DevExpress.Mobile.DataGrid {
	public class GridDataSourceFactory {
		static GridDataSourceFactory instance;
		public static GridDataSourceFactory Instance {
			get {
				if(instance == null)
					instance = new GridDataSourceFactory();
				return instance;
			}
		}
		public IGridDataSource Create(object obj) {
			if(obj == null)
				return null;
			IGridDataSource ds = obj as IGridDataSource;
			if(ds != null)
				return ds;
			IList list = obj as IList;
			if(list != null)
				return new ObjectListGridDataSource() { List = list };
			return null;
		}
	}
}
