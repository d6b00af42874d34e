/*
 * Interface that tries to build an IGridDataSource from any given object.
 */
namespace DevExpress.Mobile.DataGrid.Services {
	public interface IGridDataSourceFactoryService {
		IGridDataSource TryCreateDataSource(object obj);
	}
}
