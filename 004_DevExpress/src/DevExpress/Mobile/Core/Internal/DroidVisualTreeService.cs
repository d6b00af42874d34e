/*
 * Finds the native Android view behind a Xamarin.Forms view and reports native hierarchy changes.
 * Grids register their native ViewGroup so that lookups start there and its subtree is watched.
 * VisualTreeHelper does the work, and its callback is relayed as NativeHierarchyChanged.
 */
using System;
using Android.Content;
using Android.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DevExpress.Mobile.DataGrid;
using Android.Views;
using View = Xamarin.Forms.View;

namespace DevExpress.Mobile.Core.Internal {
	class DroidVisualTreeService : IVisualTreeService {
		private readonly global::DevExpress.Mobile.DataGrid.Android.VisualTreeHelper visualTreeHelper;

		public event EventHandler NativeHierarchyChanged;

		public DroidVisualTreeService() {
			// Built without root view access, so lookups outside a registered grid find nothing.
			visualTreeHelper = new global::DevExpress.Mobile.DataGrid.Android.VisualTreeHelper(OnHierarchyChanged);
		}

		public T FindNativeContent<T>(View view) where T : class {
			// Null when nothing matches or when the match is not a T.
			return visualTreeHelper.FindViewByModel(view) as T;
		}


		public T GetNativeContent<T>(View view) where T : class {
			return visualTreeHelper.FindViewByModel(view) as T;
		}

		protected virtual void RaiseNativeHierarchyChanged() {
			if (NativeHierarchyChanged != null) {
				NativeHierarchyChanged(this, EventArgs.Empty);
			}
		}

		#region IVisualTreeService implementation

		public void RegisterNativeContent(View view, object nativeContent) {
			GridControl grid = view as GridControl;
			if (grid == null) {
				return;
			}

			// A non-ViewGroup is registered as null, with no listener attached.
			ViewGroup viewGroup = nativeContent as ViewGroup;
			visualTreeHelper.RegisterGridControl(grid, viewGroup);
		}

		public void UnregisterNativeContent(View view) {
			GridControl grid = view as GridControl;
			if (grid == null) {
				return;
			}

			visualTreeHelper.UnregisterGridControl(grid);
		}

		#endregion

		private void OnHierarchyChanged() {
			RaiseNativeHierarchyChanged();
		}
	}
}
