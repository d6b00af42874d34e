/*
 * Wraps any IList in an ObjectListGridDataSource; for every other object, including null, it
 * returns null.
 */
using System.Collections;
using DevExpress.Mobile.DataGrid.Services;

namespace DevExpress.Mobile.Core.Internal {
    public class GridDataSourceFactoryService : IGridDataSourceFactoryService {
        public DevExpress.Mobile.DataGrid.IGridDataSource TryCreateDataSource(object obj) {
            var list = obj as IList;
            if(list == null)
                return null;
            return new DataGrid.ObjectListGridDataSource() { List = list };
        }
    }
}
