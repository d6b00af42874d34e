/*
 * Wraps an inner grid data source that can be replaced at any time, and forwards row reads, adds,
 * deletes, column generation and sort brackets to it. It keeps its own selection, which it mirrors
 * into the inner source. Row and group change events from the inner source are relayed as
 * CustomNotifyCollectionChangedEventArgs. Before a row event is relayed, the selection is shifted
 * so it stays on the same row. Add and delete detach from the inner events for the call and raise
 * one notification of their own.
 */
using DevExpress.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class InnerGridDataSource : IInnerGridDataSource, IGridDataSource, IGridDataSourceSupportSortCache {
		public event NotifyCollectionChangedEventHandler RowCollectionChanged;
		public event NotifyCollectionChangedEventHandler GroupCollectionChanged;
		public event EventHandler SelectionChanged;
		private readonly GridDataSourceSelection selection;
		private IGridDataSource dataSource;
		public int SelectedRow {
			get {
				return selection.Index.Value;
			}
			// Setting writes both Index and SourceIndex, pushes the value into the inner source
			// and raises SelectionChanged, even when the value is unchanged.
			set {
				this.selection.Index.Value = value;
				this.selection.SourceIndex.Value = value;
				if(DataSource != null)
					DataSource.SelectedRow = value;
				RaiseSelectionChanged();
			}
		}
		public IGridDataSource DataSource {
			get { return dataSource; }
			// A null source becomes a fresh EmptyGridDataSource, so dataSource is never null after
			// construction. Handlers must be detached before the field changes, because
			// UnsubscribeDataSourceEvents reaches the old source through DataSource. The new
			// source then gets the current selection before its events are wired.
			set {
				if(dataSource == value)
					return;
				if(value == null)
					value = new EmptyGridDataSource();
				UnsubscribeDataSourceEvents();
				dataSource = value;
				dataSource.SelectedRow = SelectedRow;
				SubscribeDataSourceEvents();
			}
		}
		public GridDataSourceSelection Selection { get { return selection; } }
		public bool SupportsSorting { get { return dataSource.SupportsSorting; } }
		public int RowCount { get { return this.dataSource.RowCount; } }
		public InnerGridDataSource() {
			this.selection = new GridDataSourceSelection();
			this.selection.Index.Value = 0;
			this.selection.SourceIndex.Value = 0;
			this.dataSource = new EmptyGridDataSource();
		}
		public void ForceSetSelectedRow(int rowHandle) {
			this.SelectedRow = rowHandle;
		}
		public IRowData GetRow(int rowHandle, IRowData reuseRow) {
			return this.dataSource.GetRow(rowHandle, reuseRow);
		}
		public IEditableRowData CreateNewRow() {
			return this.dataSource.CreateNewRow();
		}
		public int AddNewRow(IEditableRowData rowData) {
			// While the inner source adds, its own change events go unhandled, so KeepSelectedRow
			// does not run and only one Add notification goes out, carrying the handle the inner
			// source returned. The finally block restores the subscription even if the add throws.
			UnsubscribeDataSourceEvents();
			try {
				return this.NotifyRowAdded(this.dataSource.AddNewRow(rowData));
			} finally {
				SubscribeDataSourceEvents();
			}
		}
		public int DeleteRow(int rowHandle) {
			UnsubscribeDataSourceEvents();
			try {
				// The inner result is returned, but the Remove notification carries the handle
				// that was passed in.
				var res = dataSource.DeleteRow(rowHandle);
				this.NotifyRowDeleted(rowHandle);
				return res;
			} finally {
				SubscribeDataSourceEvents();
			}
		}
		/// <summary>
		/// Returns -1 for a handle outside 0 to RowCount-1; with RowCount 10, a handle of 10 gives
		/// -1. A nested IInnerGridDataSource maps the handle further, so chained wrappers resolve
		/// down to the innermost source.
		/// </summary>
		public int GetSourceRowHandle(int rowHandle) {
			if(this.DataSource == null)
				return -1;
			if(rowHandle < 0 || rowHandle >= this.dataSource.RowCount)
				return -1;
			var innerSource = this.dataSource as IInnerGridDataSource;
			if(innerSource != null)
				return innerSource.GetSourceRowHandle(rowHandle);
			return rowHandle;
		}
		public void PopulateSourceRowHandles(int[] rowHandles) {
		}
		protected virtual void RaiseRowCollectionChanged(CustomNotifyCollectionChangedEventArgs e) {
			if(this.RowCollectionChanged != null)
				this.RowCollectionChanged(this, e);
		}
		protected virtual void RaiseGroupCollectionChanged(CustomNotifyCollectionChangedEventArgs e) {
			if(this.GroupCollectionChanged != null)
				this.GroupCollectionChanged(this, e);
		}
		protected virtual void RaiseSelectionChanged() {
			if(this.SelectionChanged != null)
				this.SelectionChanged(this, EventArgs.Empty);
		}
		void SubscribeDataSourceEvents() {
			if(this.DataSource == null)
				return;
			this.DataSource.RowCollectionChanged += OnDataSourceRowCollectionChanged;
			this.DataSource.GroupCollectionChanged += OnDataSourceGroupCollectionChanged;
		}
		void UnsubscribeDataSourceEvents() {
			if(this.DataSource == null)
				return;
			this.DataSource.RowCollectionChanged -= OnDataSourceRowCollectionChanged;
			this.DataSource.GroupCollectionChanged -= OnDataSourceGroupCollectionChanged;
		}
		private void OnDataSourceRowCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// The selection moves before the event is relayed, so RowCollectionChanged handlers
			// already see the new SelectedRow; the move itself raises SelectionChanged.
			KeepSelectedRow(e);
			RaiseRowCollectionChanged(CustomNotifyCollectionChangedEventArgs.Create(e));
		}
		/// <summary>
		/// Rows added or removed before the selected row move it, so the selection moves with it.
		/// </summary>
		void KeepSelectedRow(NotifyCollectionChangedEventArgs e) {
			int selectedRow = selection.Index.Value;
			// With row 5 selected, adding 3 rows at index 2 selects 8, and an add at index 5 also
			// shifts it. Removing 2 rows at index 2 selects max(2, 3) = 3. Removing 4 rows at
			// index 3 also deletes the selected row and selects max(3, 1) = 3, the row after the
			// block. A removal starting at the selected row leaves the selection in place.
			if(e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && e.NewStartingIndex <= selectedRow)
				SelectedRow = selectedRow + e.NewItems.Count;
			else if(e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0 && e.OldStartingIndex < selectedRow)
				SelectedRow = Math.Max(e.OldStartingIndex, selectedRow - e.OldItems.Count);
		}
		private void OnDataSourceGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			RaiseGroupCollectionChanged(CustomNotifyCollectionChangedEventArgs.Create(e));
		}
		public void ResetSelection() {
			SelectedRow = 0;
		}
		#region notifications
		public int NotifyRowReplaced(int rowHandle) {
			var args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new int[] { rowHandle }, new int[] { rowHandle }, rowHandle);
			args.RowHandle = rowHandle;
			RaiseRowCollectionChanged(args);
			// The handle is read back after the handlers run, so a handler that writes a different
			// RowHandle changes what the caller, such as AddNewRow, returns.
			return args.RowHandle;
		}
		public int NotifyRowAdded(int rowHandle) {
			var args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new int[] { rowHandle }, rowHandle);
			args.RowHandle = rowHandle;
			RaiseRowCollectionChanged(args);
			return args.RowHandle;
		}
		public int NotifyRowDeleted(int rowHandle) {
			var args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new int[] { rowHandle }, rowHandle);
			args.RowHandle = rowHandle;
			RaiseRowCollectionChanged(args);
			return args.RowHandle;
		}
		#endregion
		public void RefreshData() {
		}
		public IList<GridColumn> GenerateColumns() {
			var provider = DataSource as IGridColumnsProvider;
			if(provider != null)
				return provider.GenerateColumns();
			return null;
		}
		public void BeginSort() {
			var source = DataSource as IGridDataSourceSupportSortCache;
			if(source != null)
				source.BeginSort();
		}
		public void EndSort() {
			var source = DataSource as IGridDataSourceSupportSortCache;
			if(source != null)
				source.EndSort();
		}
		/// <summary>
		/// Fills values[i] for each rowHandles[i], reusing one IRowData across GetRow calls. When
		/// the visitor sorts by display text, the formatted value is cast to T; otherwise the raw
		/// field is read by name. values must be at least as long as rowHandles.
		/// </summary>
		public void PopulateColumnValues<T>(int[] rowHandles, string fieldName, T[] values, IFieldValueVisitor fieldValueVisitor) {
			IRowData row = null;
			var rowCount = rowHandles.Length;
			if(fieldValueVisitor != null && fieldValueVisitor.ActualSortMode == ColumnSortMode.DisplayText) {
				for(int i = 0; i < rowCount; i++) {
					row = GetRow(rowHandles[i], row);
					values[i] = (T)fieldValueVisitor.GetFormattedFieldValue(row);
				}
			} else
				for(int i = 0; i < rowCount; i++) {
					row = GetRow(rowHandles[i], row);
					values[i] = row.GetFieldValueGeneric<T>(fieldName);
				}
		}
	}
}
