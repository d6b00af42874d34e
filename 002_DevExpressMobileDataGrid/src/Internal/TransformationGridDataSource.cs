/*
 * Presents the rows of an inner source through an index map built by a derived class in
 * CreateIndexMap. The map takes this layer's row handle to the inner row index, and every read,
 * delete, selection change and handle translation goes through it. The map is built lazily under a
 * lock and dropped whenever the inner source changes rows, is replaced or is refreshed. The next
 * access then rebuilds it and restores or resets the selection. Selection is mirrored downward:
 * this layer's index and the translated source index are both stored, and the source index is
 * pushed to the inner source.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
namespace DevExpress.Mobile.DataGrid.Internal {
	public abstract class TransformationGridDataSource : IInnerGridDataSource, IGridDataSource, IGridDataSourceSupportSortCache {
		private IInnerGridDataSource dataSource;
		/// <summary>
		/// Null means the map must be rebuilt on next use.
		/// </summary>
		private IList<int> indexMap;
		private readonly GridDataSourceSelection selection;
		protected abstract CreateIndexMapResult CreateIndexMap();
		public event NotifyCollectionChangedEventHandler RowCollectionChanged;
		private EventHandler SelectionChanged;
		public event NotifyCollectionChangedEventHandler GroupCollectionChanged;
		public GridDataSourceSelection Selection { get { return selection; } }
		public IReadWriteDataProcessingLocker Locker { get; set; }
		/// <summary>
		/// Guards indexMap so that a build in EnsureIndexMapReady and a clear in ResetIndexMap
		/// cannot interleave.
		/// </summary>
		object indexMapLocker = new object();
		public TransformationGridDataSource() {
			selection = new GridDataSourceSelection();
		}
		public IRowData GetRow(int rowHandle, IRowData reuseRow) {
			if(DataSource == null)
				return null;
			int sourceIndex = TranslateRowIndex(rowHandle);
			if(sourceIndex < 0)
				return null;
			reuseRow = DataSource.GetRow(sourceIndex, reuseRow);
			// The inner row carries its own index, so it is restamped with the caller's handle.
			// For example, with map [4,2,7], handle 1 reads source row 2 and stamps it 1.
			reuseRow.RowHandle = rowHandle;
			return reuseRow;
		}
		public int DeleteRow(int rowHandle) {
			if(DataSource == null)
				return int.MinValue;
			int sourceIndex = TranslateRowIndex(rowHandle);
			if(sourceIndex < 0)
				return int.MinValue;
			return DataSource.DeleteRow(sourceIndex);
		}
		public int SelectedRow {
			get {
				// Ensuring the map first means any selection restore pending from a rebuild has
				// been applied.
				EnsureIndexMapReady();
				return selection.Index.Value;
			}
			set {
				if(SelectedRow == value)
					return;
				SetSelectedRowCore(value, false);
			}
		}
		public IInnerGridDataSource DataSource {
			get {
				return dataSource;
			}
			set {
				if(dataSource == value)
					return;
				// The old selection link and handler are removed while dataSource still points to
				// the old source. The new ones are then attached, and the map is dropped so it is
				// rebuilt against the new source.
				if(dataSource != null)
					selection.Unlink();
				if(value != null)
					selection.Link(value.Selection);
				UnsubscribeDataSourceEvents();
				dataSource = value;
				SubscribeDataSourceEvents();
				ResetIndexMap();
			}
		}
		protected internal IList<int> IndexMap { 
			get { return indexMap; }
		}
		public int RowCount {
			get {
				return CalculateRowCount();
			}
		}
		public virtual bool SupportsSorting {
			get { return DataSource != null && DataSource.SupportsSorting; }
		}
		public virtual int GroupCount {
			get { return 0; }
		}
		public IEditableRowData CreateNewRow() {
			if(DataSource == null)
				return null;
			return DataSource.CreateNewRow();
		}
		public int AddNewRow(IEditableRowData rowData) {
			if(DataSource == null)
				return int.MinValue;
			return DataSource.AddNewRow(rowData);
		}
		protected virtual void RaiseRowCollectionChanged(CustomNotifyCollectionChangedEventArgs e) {
			if(RowCollectionChanged != null)
				RowCollectionChanged(this, e);
		}
		protected virtual void RaiseSelectionChanged() {
			if(SelectionChanged != null) {
				SelectionChanged(this, EventArgs.Empty);
			}
		}
		public void ForceSetSelectedRow(int rowHandle) {
			SetSelectedRowCore(rowHandle, true);
		}
		protected virtual int CalculateRowCount() {
			if(DataSource == null)
				return 0;
			EnsureIndexMapReady();
			return IndexMap.Count;
		}
		protected internal void EnsureIndexMapReady() {
			// Checks again under the lock, so only the first caller after a reset builds the map.
			// The map is installed before the selection is set because SetSelectedRowCore
			// translates through TranslateRowIndex, which re-enters here. The lock is reentrant on
			// the same thread and IndexMap is no longer null, so no second build happens.
			lock(indexMapLocker) {
				if(IndexMap == null) {
					CreateIndexMapResult createIndexMapResult = CreateIndexMap();
					ReplaceIndexMap(createIndexMapResult.IndexMap);
					if(createIndexMapResult.ShouldResetSelection)
						ResetSelection(createIndexMapResult.IndexMap.Count);
					else {
						SetSelectedRowCore(createIndexMapResult.NewSelectionRow, false);
					}
				}
			}
		}
		protected void ResetSelection(int recordCount) {
			// A count of zero or less clears both selections and raises the change; otherwise
			// ResetSelection selects row 0.
			if(recordCount <= 0) {
				Selection.Reset();
				if(DataSource != null)
					DataSource.Selection.Reset();
				RaiseSelectionChanged();
			} else
				ResetSelection();
		}
		public virtual void ResetSelection() {
			// Goes through the SelectedRow setter, so nothing happens if row 0 is already
			// selected.
			SelectedRow = 0;
		}
		protected void SetSelectedRowCore(int rowHandle, bool force) {
			// With map [4,2,7], handle 2 stores Index 2 and SourceIndex 7, and 7 is pushed down.
			// An out-of-range handle stores -1.
			Selection.Index.Value = rowHandle;
			int sourceRowHandle = GetImmediateSourceRowHandle(rowHandle);
			Selection.SourceIndex.Value = sourceRowHandle;
			if(DataSource != null) {
				// force calls ForceSetSelectedRow rather than the SelectedRow setter, whose
				// equality check in this class would skip an unchanged value.
				if(force)
					DataSource.ForceSetSelectedRow(sourceRowHandle);
				else
					DataSource.SelectedRow = sourceRowHandle;
			}
			RaiseSelectionChanged();
		}
		protected bool IsSelectedSourceRow(int rowHandle) {
			return rowHandle == Selection.SourceIndex.Value;
		}
		private int GetImmediateSourceRowHandle(int rowHandle) {
			return TranslateRowIndex(rowHandle);
		}
		public int GetSourceRowHandle(int rowHandle) {
			int sourceRowIndex = TranslateRowIndex(rowHandle);
			IInnerGridDataSource source = DataSource;
			// Follows the whole chain of sources, not just one level. With map [4,2,7] and an
			// inner source that returns 12 for 7, handle 2 gives 12.
			return source == null ? sourceRowIndex : source.GetSourceRowHandle(sourceRowIndex);
		}
		public void PopulateSourceRowHandles(int[] rowHandles) {
			int count = rowHandles.Length;
			for(int i = 0; i < count; i++) {
				// Translated in place through one level; out-of-range handles become -1.
				rowHandles[i] = TranslateRowIndex(rowHandles[i]);
			}
		}
		public void PopulateColumnValues<T>(int[] rowHandles, string fieldName, T[] values, IFieldValueVisitor fieldValueVisitor) {
			// The handles go to the inner source as given, without translation through this map.
			DataSource.PopulateColumnValues<T>(rowHandles, fieldName, values, fieldValueVisitor);
		}
		protected virtual int TranslateRowIndex(int rowHandle) {
			EnsureIndexMapReady();
			if(rowHandle < 0 || rowHandle >= IndexMap.Count)
				return -1;
			return indexMap[rowHandle];
		}
		protected internal virtual void ResetIndexMap() {
			// Clears under the same lock as the build, then cancels Locker's readers when a Locker
			// is set.
			lock(indexMapLocker) {
				ReplaceIndexMap(null);
				if(Locker != null)
					Locker.CancelReaders();
			}
		}
		protected void ReplaceIndexMap(IList<int> value) {
			indexMap = value;
		}
		protected virtual void UpdateIndexMap() {
			ResetIndexMap();
		}
		private void SubscribeDataSourceEvents() {
			if(DataSource != null)
				DataSource.RowCollectionChanged += OnDataSourceRowCollectionChanged;
		}
		private void UnsubscribeDataSourceEvents() {
			if(DataSource != null)
				DataSource.RowCollectionChanged -= OnDataSourceRowCollectionChanged;
		}
		protected void OnDataSourceRowCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			int rowHandle = OnDataSourceCollectionChangedCore(sender, e);
			CustomNotifyCollectionChangedEventArgs.SetRowHandle(e, rowHandle);
		}
		protected virtual int OnDataSourceCollectionChangedCore(object sender, NotifyCollectionChangedEventArgs e) {
			// By default every inner change, whatever its action, is handled as a reset.
			return OnDataSourceCollectionReset();
		}
		protected int OnDataSourceCollectionReset() {
			ResetIndexMap();
			var eventArgs = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
			// int.MinValue means no specific row. The value after the handlers have run is what
			// gets returned.
			eventArgs.RowHandle = int.MinValue;
			RaiseRowCollectionChanged(eventArgs);
			return eventArgs.RowHandle;
		}
		public int NotifyRowReplaced(int rowHandle) {
			return DataSource.NotifyRowReplaced(TranslateRowIndex(rowHandle));
		}
		public void RefreshData() {
			// The map is dropped before the inner refresh, so no translation made before the
			// refresh is kept.
			ResetIndexMap();
			if(DataSource != null) {
				DataSource.RefreshData();
			}
		}
		public IList<GridColumn> GenerateColumns() {
			if(DataSource != null) {
				return DataSource.GenerateColumns();
			}
			return null;
		}
		public void BeginSort() {
			if(DataSource != null) {
				DataSource.BeginSort();
			}
		}
		public void EndSort() {
			if(DataSource != null) {
				DataSource.EndSort();
			}
		}
	}
}
