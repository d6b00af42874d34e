/*
 * Tracks the native Android view trees of registered grids and locates the native view that
 * renders a given Xamarin.Forms view. Registering a grid makes this object the hierarchy listener
 * of the grid's ViewGroup and of every nested ViewGroup. Children added or removed grow or shrink
 * that set and invoke the callback. Lookups climb the Forms parents to the enclosing grid, start
 * from its registered view or the root view, and search depth-first for a renderer whose Element
 * equals the model.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using DevExpress.Mobile.DataGrid.Android;

namespace DevExpress.Mobile.DataGrid.Android
{
	class VisualTreeHelper : Java.Lang.Object, ViewGroup.IOnHierarchyChangeListener
	{
		#region inner classes

		public delegate void OnHierarchyChange();

		#endregion

		private readonly IDroidRootViewAccess rootViewAccess;
		/// <summary>
		/// Each registered grid's native ViewGroup; a value may be null.
		/// </summary>
		private readonly Dictionary<GridControl, ViewGroup> gridControls;
		private readonly OnHierarchyChange hierarchyChangeCallback;

		private View RootView
		{
			get
			{
				// Without root access there is no root view, so searches outside a registered grid
				// return null.
				if (rootViewAccess == null)
				{
					return null;
				}
				return rootViewAccess.RootView;
			}
		}

		public VisualTreeHelper(OnHierarchyChange hierarchyChangeCallback)
			: this(null, hierarchyChangeCallback)
		{
		}

		public VisualTreeHelper(IDroidRootViewAccess rootViewAccess,
			OnHierarchyChange hierarchyChangeCallback)
		{
			this.rootViewAccess = rootViewAccess;
			this.gridControls = new Dictionary<GridControl, ViewGroup>();
			this.hierarchyChangeCallback = hierarchyChangeCallback;
		}

		#region ViewGroup.IOnHierarchyChangeListener implementation

		void ViewGroup.IOnHierarchyChangeListener.OnChildViewAdded(View parent, View child)
		{
			// New nested groups are listened to, so deeper changes also reach the callback.
			ViewGroup childViewGroup = child as ViewGroup;
			if (childViewGroup != null)
			{
				AttachHierarchyListener(childViewGroup);
			}
			RaiseHierarchyChange();
		}

		void ViewGroup.IOnHierarchyChangeListener.OnChildViewRemoved(View parent, View child)
		{
			ViewGroup childViewGroup = child as ViewGroup;
			if (childViewGroup != null)
			{
				DetachHierarchyListener(childViewGroup);
			}

			RaiseHierarchyChange();
		}

		#endregion

		private void RaiseHierarchyChange()
		{
			if (hierarchyChangeCallback != null)
			{
				hierarchyChangeCallback();
			}
		}

		private void AttachHierarchyListener(ViewGroup viewGroup)
		{
			if (viewGroup != null)
			{
				// A ViewGroup holds one hierarchy listener, so this replaces any listener already
				// set.
				viewGroup.SetOnHierarchyChangeListener(this);
				for (int i = 0; i < viewGroup.ChildCount; i++)
				{
					var child = viewGroup.GetChildAt(i);
					if (child is ViewGroup)
					{
						AttachHierarchyListener(child as ViewGroup);
					}
				}
			}
		}
		
		private void DetachHierarchyListener(ViewGroup viewGroup)
		{
			viewGroup.SetOnHierarchyChangeListener(null);
			for (int i = 0; i < viewGroup.ChildCount; i++)
			{
				var child = viewGroup.GetChildAt(i);
				if (child is ViewGroup)
				{
					DetachHierarchyListener(child as ViewGroup);
				}
			}
		}

		/// <summary>
		/// Pre-order search: the root is tested before its children, and the first match in child
		/// order wins.
		/// </summary>
		private View FindViewByModel(View root, Xamarin.Forms.View model)
		{
			Xamarin.Forms.Platform.Android.IVisualElementRenderer IVisualElementRenderer = root as Xamarin.Forms.Platform.Android.IVisualElementRenderer;
			if (IVisualElementRenderer != null)
			{
				if (IVisualElementRenderer.Element.Equals(model))
				{
					return root;
				}
			}

			var viewGroup = root as ViewGroup;
			if (viewGroup != null)
			{
				for (int i = 0; i < viewGroup.ChildCount; i++)
				{
					View found = FindViewByModel(viewGroup.GetChildAt(i), model);
					if (found != null)
					{
						return found;
					}
				}
			}

			return null;
		}

		private View FindGridControlOrRoot(Xamarin.Forms.VisualElement model)
		{
			GridControl grid = null;
			// Starting with the model, each view that has a parent is tested; the topmost view is
			// not.
			while (model.ParentView != null)
			{
				if (model is GridControl)
				{
					grid = (GridControl)model;
					break;
				}

				model = model.ParentView;
			}

			// An unregistered grid, or no grid found, falls back to the root view.
			if (grid != null && gridControls.ContainsKey(grid))
			{
				return gridControls[grid];
			}
			return RootView;
		}

		public View FindViewByModel(Xamarin.Forms.View model)
		{
			return FindViewByModel(FindGridControlOrRoot(model), model);
		}

		public void RegisterGridControl(GridControl grid, ViewGroup droidView)
		{
			// Registering a grid again overwrites its stored ViewGroup.
			if (!gridControls.ContainsKey(grid))
			{
				gridControls.Add(grid, droidView);
			}
			else
			{
				gridControls[grid] = droidView;
			}
			// A null view is stored but gets no listener.
			if (droidView != null)
			{
				AttachHierarchyListener(droidView);
			}
		}

		public void UnregisterGridControl(GridControl grid)
		{
			// Unknown grids are ignored; listeners come off before the entry is removed.
			if (gridControls.ContainsKey(grid))
			{
				ViewGroup group = gridControls[grid];
				if (group != null)
				{
					DetachHierarchyListener(group);
				}
				gridControls.Remove(grid);
			}
		}
	}
}
