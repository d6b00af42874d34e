/*
 * Interface exposed to COM that produces a GridCommand from a GridCommandId.
 */
using System.Runtime.InteropServices;
using DevExpress.Mobile.DataGrid.Commands;
namespace DevExpress.Mobile.DataGrid.Services {
	[ComVisible(true)]
	public interface IGridCommandFactoryService {
		GridCommand CreateCommand(GridCommandId id);
	}
}
