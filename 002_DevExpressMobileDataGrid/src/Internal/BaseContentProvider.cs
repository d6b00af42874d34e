/*
 * Adapts a grid data controller and horizontal scroll data to the row content interface that the
 * row views drive. Subclasses supply row and group counts, new cell views, settings for a reused
 * view, and cell data. This base maps each cell handle to a visible column for its width and fixed
 * style. The row side calls CreateView and ReleaseView as cells appear and vanish, and two
 * dictionaries link every handed-out view to its identifier and every identifier to a stack of
 * idle views. Notices sent before RegisterDelegate are dropped, because the delegate is null until
 * then.
 */
using System.Collections.Generic;
using DevExpress.Mobile.DataGrid.Theme;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Supplies the cells of one kind of row over the visible columns. Cell views given back with
	/// ReleaseView are kept per GetCellIdentifier and handed out again through RestoreCellSettings.
	/// Data changes reach the registered delegate: a new order or changed values refresh the rows
	/// in place, anything else rebuilds them.
	/// </summary>
	public abstract class BaseContentProvider : IRowContentProvider {
		/// <summary>
		/// Shared empty list that keeps VisibleColumns non-null; SetVisibleColumns falls back to it
		/// when given null.
		/// </summary>
		static readonly IReadOnlyList<GridColumn> NoColumns = new GridColumn[0];
		readonly IGridDataController dataController;
		readonly IHorizontalScrollingData horizontalScrollingData;
		/// <summary>
		/// Idle views per cell identifier, which by default is the column's runtime type, so a
		/// popped view came from a column of the same type.
		/// </summary>
		readonly Dictionary<object, Stack<BaseCellView>> recycledViews = new Dictionary<object, Stack<BaseCellView>>();
		/// <summary>
		/// Identifier of each view handed out by CreateView. ReleaseView pools only views found
		/// here, so a view released twice, or made before a hard drop, is not pooled again.
		/// </summary>
		readonly Dictionary<BaseCellView, object> viewIdentifiers = new Dictionary<BaseCellView, object>();
		IReadOnlyList<GridColumn> visibleColumns = NoColumns;
		double rowHeight;
		public event FormatCellEventHandler FormatCell;
		protected BaseContentProvider(IGridDataController dataController, double rowHeight, IHorizontalScrollingData horizontalScrollingData) {
			this.dataController = dataController;
			this.rowHeight = rowHeight;
			this.horizontalScrollingData = horizontalScrollingData;
			// With a null controller, no data-change notices arrive.
			if(dataController != null)
				dataController.DataChanged += HandleDataChanged;
		}
		protected IGridDataController DataController { get { return dataController; } }
		protected IHorizontalScrollingData HorizontalScrollingData { get { return horizontalScrollingData; } }
		protected IReadOnlyList<GridColumn> VisibleColumns { get { return visibleColumns; } }
		protected IRowContentProviderDelegate ProviderDelegate { get; private set; }
		protected ThemeBase CurrentTheme { get { return ThemeManager.Theme; } }
		protected abstract int RowCount { get; }
		protected abstract int GroupCount { get; }
		protected abstract BaseCellView CreateView(int cellHandle);
		protected abstract void RestoreCellSettings(BaseCellView cellView, int cellHandle);
		protected abstract CellData GetCellData(int rowHandle, int cellHandle, CellData reuseCellData);
		public virtual void SetRowHeight(double rowHeight) {
			this.rowHeight = rowHeight;
		}
		/// <summary>
		/// Every row gets the same height; rowHandle is not used.
		/// </summary>
		public double GetRowHeight(int rowHandle) {
			return rowHeight;
		}
		public virtual void SetVisibleColumns(IReadOnlyList<GridColumn> columns) {
			visibleColumns = columns ?? NoColumns;
			// Pooled views belong to the old column list, so they are dropped before the hard
			// rebuild.
			recycledViews.Clear();
			viewIdentifiers.Clear();
			DelegateInvalidateContent(true, false);
		}
		public virtual void ResetConditionalFormatting() {
		}
		protected virtual object GetCellIdentifier(int cellHandle) {
			// cellHandle must index VisibleColumns. Columns of one type share pooled views, and a
			// subclass may key the pool more finely.
			return VisibleColumns[cellHandle].GetType();
		}
		protected virtual int GetCellsCount() {
			return VisibleColumns.Count;
		}
		protected virtual double GetHorizontalOffset() {
			return HorizontalScrollingData.HorizontalScrollOffset;
		}
		protected virtual double GetCellWidth(int cellHandle) {
			return VisibleColumns[cellHandle].ActualWidth;
		}
		protected virtual FixedStyle GetFixedStyle(int cellHandle) {
			return VisibleColumns[cellHandle].FixedStyle;
		}
		protected virtual void HandleDataChanged(object sender, GridDataControllerDataChangedEventArgs args) {
			// Example: SortingChanged gives hard false and soft true, so the pools survive. Any
			// other change type, such as a reset, gives hard true and empties the pools.
			bool sameRows = args.ChangeType == GridDataControllerDataChangedType.SortingChanged || args.ChangeType == GridDataControllerDataChangedType.DataSourceRowChanged;
			DelegateInvalidateContent(!sameRows, sameRows);
		}
		/// <summary>
		/// A hard drop also forgets the recycled views, so the cells are made anew.
		/// </summary>
		protected internal void DelegateInvalidateContent(bool hardDropCaches, bool softDropCaches) {
			if(hardDropCaches) {
				recycledViews.Clear();
				viewIdentifiers.Clear();
			}
			if(ProviderDelegate != null)
				ProviderDelegate.ContentInvalidated(hardDropCaches, softDropCaches);
		}
		protected internal void DelegateArrangeContent() {
			if(ProviderDelegate != null)
				ProviderDelegate.ContentArranged();
		}
		#region IRowContentProvider
		int IRowContentProvider.RowCount { get { return RowCount; } }
		int IRowContentProvider.GroupCount { get { return GroupCount; } }
		int IRowContentProvider.CellsCount { get { return GetCellsCount(); } }
		/// <summary>
		/// Rows are as wide as the visible area; the cells inside move by the horizontal offset.
		/// </summary>
		double IRowContentProvider.RowWidth { get { return HorizontalScrollingData.VisibleRowWidth; } }
		double IRowContentProvider.VisibleRowWidth { get { return HorizontalScrollingData.VisibleRowWidth; } }
		double IRowContentProvider.HorizontalOffset { get { return GetHorizontalOffset(); } }
		double IRowContentProvider.GetCellWidth(int cellHandle) {
			return GetCellWidth(cellHandle);
		}
		FixedStyle IRowContentProvider.GetFixedStyle(int cellHandle) {
			return GetFixedStyle(cellHandle);
		}
		GridColumn IRowContentProvider.GetColumn(int cellHandle) {
			// Out-of-range handles give null rather than throwing, unlike the other per-cell
			// members.
			return cellHandle >= 0 && cellHandle < VisibleColumns.Count ? VisibleColumns[cellHandle] : null;
		}
		BaseCellView IRowContentProvider.CreateView(int cellHandle) {
			// Handles past the visible columns get no identifier, so their views are always made
			// fresh and never pooled.
			object id = cellHandle < VisibleColumns.Count ? GetCellIdentifier(cellHandle) : null;
			Stack<BaseCellView> views;
			BaseCellView view;
			// A view is popped only when one waits under the same identifier, and
			// RestoreCellSettings then fits it to its new cell. Otherwise the subclass builds a
			// new view.
			if(id != null && recycledViews.TryGetValue(id, out views) && views.Count > 0) {
				view = views.Pop();
				RestoreCellSettings(view, cellHandle);
			} else
				view = CreateView(cellHandle);
			// Recording the identifier lets ReleaseView find the stack to return the view to.
			if(view != null && id != null)
				viewIdentifiers[view] = id;
			return view;
		}
		void IRowContentProvider.ReleaseView(BaseCellView cellView) {
			object id;
			if(cellView == null || !viewIdentifiers.TryGetValue(cellView, out id))
				return;
			// The entry is removed first, so a second release of the same view returns early and a
			// view never sits in a pool twice.
			viewIdentifiers.Remove(cellView);
			Stack<BaseCellView> views;
			if(!recycledViews.TryGetValue(id, out views))
				recycledViews[id] = views = new Stack<BaseCellView>();
			views.Push(cellView);
		}
		CellData IRowContentProvider.GetCellData(int rowHandle, int cellHandle, CellData reuseCellData) {
			return GetCellData(rowHandle, cellHandle, reuseCellData);
		}
		void IRowContentProvider.RaiseFormatCell(CellView cellView) {
			if(FormatCell != null)
				FormatCell(cellView);
		}
		IGroupInfo IRowContentProvider.GetGroup(int rowHandle) {
			return DataController.GetGroupInfo(rowHandle);
		}
		/// <summary>
		/// Null for a handle that is no group row. The column is the visible column of the grouped
		/// field, or null when it is hidden.
		/// </summary>
		GroupData IRowContentProvider.GetGroupData(int rowHandle) {
			IGroupInfo info = DataController.GetGroupInfo(rowHandle);
			if(info == null)
				return null;
			GridColumn column = null;
			// Linear match by FieldName; the first match wins.
			foreach(GridColumn item in VisibleColumns)
				if(item.FieldName == info.FieldName) {
					column = item;
					break;
				}
			return new GroupData(column, info.Value, info.Summaries);
		}
		/// <summary>
		/// Only one delegate is kept, and a later call replaces the earlier one.
		/// </summary>
		void IRowContentProvider.RegisterDelegate(IRowContentProviderDelegate providerDelegate) {
			ProviderDelegate = providerDelegate;
		}
		#endregion
	}
}
