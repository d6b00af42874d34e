/*
 * Keeps a grid's columns in step with a sort-and-group settings object by listening to column
 * collection and column property changes, then rebuilding and assigning the sort comparer and the
 * group descriptor. Subclasses, chosen by the sort mode, decide how sort order and sort index
 * changes are handled and how the sort comparer is built. IsProcessing is shared state: while it
 * is set, grouping preparation and GroupAndSortData return early, so changes the manager itself
 * makes do not start a nested regroup. For a new column the steps run in order: property accessor,
 * sort preparation, grouping preparation, then the data update.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using DevExpress.Data;
	abstract class SortingColumnManager : IDisposable{
		GridColumnCollection columns;
		readonly ISortGroupDataSettings dataController;
		protected GridColumnCollection Columns {
			get { return columns; }
			// The handlers are moved from the old collection to the new one, so the replaced
			// collection stops calling this manager; assigning the same instance returns early so
			// handlers are not attached twice.
			private set {
				if (columns == value)
					return;
				UnsubscribeColumnsEvents();
				columns = value;
				SubscribeColumnsEvents();
			}
		}
		protected bool IsProcessing { get; set; }
		protected abstract void SortOrderChanged(GridColumn sender, ColumnSortOrder sortOrder);
		protected abstract void SortIndexChanged(GridColumn sender, int sortIndex);
		protected abstract SortDescriptor<IRowData> CreateSortComparer();
		protected abstract void PrepareSorting(GridColumn addedColumn);
		public SortingColumnManager(ISortGroupDataSettings dataController) {
			this.dataController = dataController;
			this.IsProcessing = false;
		}
		/// <summary>
		/// GridSortMode.Single gives the single-column manager and any other mode the multiple one;
		/// with canProcess false, columns and accessors are set up but no comparer is pushed to the
		/// settings yet.
		/// </summary>
		public static SortingColumnManager Create(GridColumnCollection columns, ISortGroupDataSettings dataController, GridSortMode sortMode, bool canProcess) {
			SortingColumnManager manager;
			if (sortMode == GridSortMode.Single)
				manager = new SingleSortingColumnManager(dataController);
			else
				manager = new MultipleSortingColumnManager(dataController);
			manager.SetColumnsCollection(columns, canProcess);
			return manager;
		}
		/// <summary>
		/// Only the first column that is both grouped and visible supplies the group descriptor;
		/// with none, or no columns, GroupBy becomes null.
		/// </summary>
		GroupDescriptor<IRowData> CreateGroupComparer() {
			if (Columns == null)
				return null;
			foreach (GridColumn column in Columns) {
				if (column.IsGrouped && column.IsVisible)
					return column.GroupComparer;
			}
			return null;
		}
		void SetColumnPropertyAccessor(GridColumn column) {
			column.SetPropertyAccessor(dataController.GetPropertyAccessor(column.FieldName));
		}
		/// <summary>
		/// Unlike CreateGroupComparer, this ignores visibility; Columns must not be null here.
		/// </summary>
		GridColumn GetFirstGroupColumn() {
			foreach (GridColumn column in Columns) {
				if(column.IsGrouped)
					return column;
			}
			return null;
		}
		/// <summary>
		/// Leaves at most one grouped column: the given column if it is grouped, else the first
		/// grouped one. For example, with A and B grouped and C newly grouped, A and B are cleared.
		/// </summary>
		void PrepareGrouping(GridColumn column) {
			if (IsProcessing)
				return;
			IsProcessing = true;
			if (Columns != null) {
				GridColumn addedColumn = column != null && column.IsGrouped ? column : null;
				if (addedColumn == null)
					addedColumn = GetFirstGroupColumn();
				foreach (GridColumn item in Columns) {
					if (item != addedColumn)
						item.IsGrouped = false;
				}
			}
			IsProcessing = false;
		}
		void ProcessGroupAndSort(GridColumn addedColumn, bool canProcess) {
			if (addedColumn != null)
				SetColumnPropertyAccessor(addedColumn);
			PrepareSorting(addedColumn);
			PrepareGrouping(addedColumn);
			if (canProcess)
				GroupAndSortData();
		}
		void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) {
			GridColumn column = sender as GridColumn;
			switch (e.PropertyName) {
				case "SortOrder":
					SortOrderChanged(column, column.SortOrder);
					break;
				case "GroupInterval":
				case "IsGrouped":
					// IsGrouped changes raised by PrepareGrouping's own clearing arrive here while
					// IsProcessing is set and are ignored.
					if (IsProcessing)
						break;
					PrepareGrouping(column);
					GroupAndSortData();
					break;
				case "SortIndex":
					SortIndexChanged(column, column.SortIndex);
					break;
				case "FieldName":
				case "DisplayMember":
				case "ValueMember":
					// The field binding changed, so the accessor is fetched again before the data
					// is regrouped.
					SetColumnPropertyAccessor(column);
					GroupAndSortData();
					break;
				case "IsVisible":
					GroupAndSortData();
					break;
			}
		}
		void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch (e.Action) {
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					// Only the first new item is processed.
					ProcessGroupAndSort((GridColumn)e.NewItems[0], true);
					break;
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Reset:
					// With no added column, grouping falls back to the first column that is still
					// grouped.
					ProcessGroupAndSort(null, true);
					break;
			}
		}
		void SubscribeColumnsEvents() {
			if(Columns == null)
				return;
			Columns.CollectionChanged += OnColumnsCollectionChanged;
			Columns.ColumnPropertyChanged += OnColumnPropertyChanged;
		}
		void UnsubscribeColumnsEvents() {
			if (Columns == null)
				return;
			Columns.CollectionChanged -= OnColumnsCollectionChanged;
			Columns.ColumnPropertyChanged -= OnColumnPropertyChanged;
		}
		protected virtual void Dispose(bool disposing) {
			if (disposing)
				UnsubscribeColumnsEvents();
		}
		public void GroupAndSortData() {
			if (IsProcessing)
				return;
			dataController.Comparer = CreateSortComparer();
			dataController.GroupBy = CreateGroupComparer();
		}
		public void SetColumnsCollection(GridColumnCollection columns, bool canProcess) {
			Columns = columns;
			if (Columns != null) {
				foreach (GridColumn column in Columns) {
					// Every column gets its accessor before any sort or group comparer is built
					// from it.
					SetColumnPropertyAccessor(column);
				}
			}
			ProcessGroupAndSort(null, canProcess);
		}
		#region IDisposable Members
		public void Dispose() {
			Dispose(true);
		}
		#endregion
	}
}
