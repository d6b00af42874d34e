/*
 * Registers the Android implementations of the grid's platform services in the global service
 * container, then marks the grid platform as initialized. The static flag makes every call after
 * the first successful one do nothing.
 */
using DevExpress.Mobile.Core;
using DevExpress.Mobile.Core.Internal;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Android;
using DevExpress.Mobile.DataGrid.Internal;
using DevExpress.Mobile.DataGrid.Services;

namespace DevExpress.Mobile {
	public static class Forms {
		static bool isInitialized;
		public static void Init() {
			if (!isInitialized) {
				IServiceContainer globalServiceContainer = GlobalServices.Instance;
				globalServiceContainer.AddService<IParallelService>(new DroidParallelService());
				globalServiceContainer.AddService<IThreadFactoryService>(new DroidThreadFactoryService());
                globalServiceContainer.AddService<IConsoleService>(new DroidConsoleService());
				globalServiceContainer.AddService<IEnvironmentService>(new DroidEnvironmentService());
				globalServiceContainer.AddService<IGestureRecognizerService>(new DroidGestureRecognizerService()); 
				globalServiceContainer.AddService<IVisualTreeService>(new DroidVisualTreeService());
				globalServiceContainer.AddService<IGridDataSourceFactoryService>(new GridDataSourceFactoryService());
                globalServiceContainer.AddService<IGlobalizationService>(new DroidGlobalizationService());
                globalServiceContainer.AddService<IDisplayService>(new DroidDisplayService());
                globalServiceContainer.AddService<IFileStorageService>(new DroidFileStorageService());
                globalServiceContainer.AddService<IShellService>(new DroidShellService());
                globalServiceContainer.AddService<IPathService>(new DroidPathService());
                // The flag is set only after every registration, so an exception partway through
                // leaves it false and the next call starts the registrations again.
                isInitialized = true;
				// The grid helper is told only after all services are in the container.
				GridControlHelper.SetPlatformInitialized(true);
			}
		}
    }
}
