/*
 * Connects a grid control to its native Android view and ties the grid's lifetime to that view. On
 * element change the renderer is mapped in the visual tree service and handed to the gesture
 * service, and the theme is refreshed if it has not been changed yet. Attaching to a window loads
 * the grid into the visual tree; detaching or disposing unregisters it and disposes the grid.
 */
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Theme;
using DevExpress.Mobile.DataGrid;
using DevExpress.Mobile.DataGrid.Internal;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DevExpress.Utils;
[assembly: global::Xamarin.Forms.ExportRenderer(typeof(global::DevExpress.Mobile.DataGrid.GridControl), typeof(global::DevExpress.Mobile.DataGrid.Android.GridControlRenderer))]

namespace DevExpress.Mobile.DataGrid.Android {
	internal class GridControlRenderer : VisualElementRenderer<Grid> {
		public GridControlRenderer() {
			GridControlHelper.SetRendererLoaded(true);
		}
		protected override void OnElementChanged(ElementChangedEventArgs<Grid> e) {
			base.OnElementChanged(e);
			IVisualTreeService visualService = GlobalServices.Instance.GetService<IVisualTreeService>();
			if(visualService != null) {
				// The old element is unmapped first, so it no longer points at this renderer.
				visualService.RegisterNativeContent(e.OldElement, null);
				visualService.RegisterNativeContent(e.NewElement, this);
			}
			// A hard cast: a new element that is not a GridControl throws, while null skips the
			// gesture setup.
			GridControl gridControl = (GridControl)e.NewElement;
			if(gridControl != null) {
				DroidGestureRecognizerService service = gridControl.GetService<IGestureRecognizerService>() as DroidGestureRecognizerService;
				if(service != null)
					service.SetNativeGrid(gridControl, this);
			}
			if(e.NewElement != null && !((IAndroidThemeChanger)e.NewElement).IsThemeChanged)
				((IAndroidThemeChanger)e.NewElement).RefreshTheme();
		}
		protected override void DetachViewFromParent(int index) {
			base.DetachViewFromParent(index);
		}
		protected override void OnDetachedFromWindow() {
			GlobalServices.Instance.GetService<IVisualTreeService>().UnregisterNativeContent(Element);
			GridControl grid = Element as GridControl;
			if(grid != null)
				grid.Dispose();
			base.OnDetachedFromWindow();
		}
		protected override void OnAttachedToWindow() {
			base.OnAttachedToWindow();
			GridControl grid = Element as GridControl;
			if(grid != null) {
				// Only a grid that was already loaded is re-registered, as after a detach and
				// reattach.
				if(grid.IsLoadedInVisualTree)
					GlobalServices.Instance.GetService<IVisualTreeService>().RegisterNativeContent(grid, this);
				grid.LoadInVisualTree();
			}
		}
		protected override void Dispose(bool disposing) {
			GlobalServices.Instance.GetService<IVisualTreeService>().UnregisterNativeContent(Element);
			GridControl grid = Element as GridControl;
			if(grid != null)
				grid.Dispose();
			base.Dispose(disposing);
		}
	}
}
