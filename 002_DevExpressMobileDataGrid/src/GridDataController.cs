/*
 * Sits between a grid and an IGridDataSource and stacks views over it: an inner wrapper, then
 * either a sorted layer (used when the source cannot sort itself) or a grouped layer. Every row
 * read, edit and selection call goes to the topmost layer. Setting DataSource, Comparer or GroupBy
 * rebuilds the stack through UpdateSorter and UpdateGrouper, raising BeforeDataChanged first and
 * DataChanged last. Row changes reported by the source come back through
 * OnDataSourceRowCollectionChanged, which resets summaries and re-raises them as
 * RowCollectionChanged and DataChanged. Expand and collapse events of the grouped layer are
 * re-raised as the controller's own events.
 */
using System;
using DevExpress.Mobile.DataGrid.Internal;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections;

namespace DevExpress.Mobile.DataGrid {
	public class GridDataController : IGridDataController, IReadWriteDataProcessingLocker, IGridDataSource, ISortGroupDataSettings {
		InnerGridDataSource dataSource;
		Type dataObjectType;
		SortDescriptor<IRowData> comparer;
		GroupDescriptor<IRowData> groupBy;
		Predicate<IRowData> predicate;
		IInnerGridDataSource filteredDataSource;
		SortedGridDataSource sortedDataSource;
		GroupedGridDataSource groupedDataSource;
		readonly GridColumnSummaryCollection totalSummaries;
		readonly GridColumnSummaryCollection groupSummaries;
		readonly GridColumnSummaryCollection conditionalFormatSummaries;
		bool areGroupsInitiallyCollapsed = false;
		GridDataControllerDataChangedEventHandler BeforeDataChanged;
		public event NotifyCollectionChangedEventHandler RowCollectionChanged;
		public event NotifyCollectionChangedEventHandler GroupCollectionChanged;
		public event GridDataControllerDataChangedEventHandler DataChanged;
		public event CustomSummaryEventHandler CalculateCustomSummary;
		public event EventHandler SelectionChanged;
		public event RowAllowEventHandler GroupRowCollapsing;
		public event RowAllowEventHandler GroupRowExpanding;
		public event RowEventHandler GroupRowCollapsed;
		public event RowEventHandler GroupRowExpanded;
		public GridColumnSummaryCollection TotalSummaries { get { return totalSummaries; } }
		public GridColumnSummaryCollection GroupSummaries { get { return groupSummaries; } }
		public GridColumnSummaryCollection ConditionalFormatSummaries { get { return conditionalFormatSummaries; } }
		/// <summary>
		/// True whenever a grouped layer exists, because SortedDataSource returns it ahead of any
		/// other layer.
		/// </summary>
		public bool IsGrouped { get { return ActualDataSource == GroupedDataSource; } }
		public int SelectedRow {
			get {
				UnsubscribeActualDataSourceEvents();
				try {
					return ActualDataSource.SelectedRow;
				}
				finally {
					SubscribeActualDataSourceEvents();
				}
			}
			// Equal values are skipped, so SelectionChanged follows only a real change; it is
			// queued through RaiseSelectionChanged rather than raised inline.
			set {
				if(SelectedRow == value)
					return;
				UnsubscribeActualDataSourceEvents();
				try {
					ActualDataSource.ForceSetSelectedRow(value);
				}
				finally {
					SubscribeActualDataSourceEvents();
				}
				RaiseSelectionChanged();
			}
		}
		public IGridDataSource DataSource {
			get { return dataSource.DataSource; }
			// Unsubscribing happens while DataSource still returns the old source, so the handler
			// is removed from the right object.
			set {
				if(dataSource.DataSource == value)
					return;
				RaiseBeforeDataChanged(GridDataControllerDataChangedType.DataSourceChanged);
				UnsubscribeActualDataSourceEvents();
				UnsubscribeDataSourceEvents();
				// Clearing the cached type makes the next GetPropertyAccessor call detect the new
				// source's row type.
				dataObjectType = null;
				dataSource = new InnerGridDataSource();
				dataSource.DataSource = value;
				UpdateFilter();
				// Both layers are rebuilt with forced index resets, because row positions of the
				// old source no longer apply.
				UpdateSorter(true);
				UpdateGrouper(true);
				UpdateActualDataSource();
				ResetSummaries();
				SubscribeDataSourceEvents();
				// Row 0 is selected only after the new layers and source handlers are in place.
				SelectedRow = 0;
				RaiseDataChanged(GridDataControllerDataChangedType.DataSourceChanged);
			}
		}
		/// <summary>
		/// All public row, selection and edit calls go through this topmost layer.
		/// </summary>
		IInnerGridDataSource ActualDataSource { get { return SortedDataSource; } }
		IInnerGridDataSource FilteredDataSource {
			get {
				if(filteredDataSource != null) return filteredDataSource;
				return dataSource;
			}
		}
		/// <summary>
		/// Order of precedence is grouped, then sorted, then the unsorted source. The grouped layer
		/// is given Comparer itself, so UpdateGrouper drops any sorted layer while grouping is on.
		/// </summary>
		IInnerGridDataSource SortedDataSource {
			get {
				if(groupedDataSource != null) return groupedDataSource;
				if(sortedDataSource != null) return sortedDataSource;
				return FilteredDataSource;
			}
		}
		internal GroupedGridDataSource GroupedDataSource { get { return groupedDataSource; } }
		public SortDescriptor<IRowData> Comparer {
			get { return comparer; }
			set {
				// Equal descriptors cause no rebuild and no events.
				if(object.Equals(comparer, value)) return;
				OnSortParametersChanging();
				comparer = value;
				OnSortParametersChanged();
			}
		}
		public GroupDescriptor<IRowData> GroupBy {
			get { return groupBy; }
			set {
				if(object.Equals(groupBy, value)) return;
				RaiseBeforeDataChanged(GridDataControllerDataChangedType.GroupingChanged);
				UnsubscribeActualDataSourceEvents();
				groupBy = value;
				// The grouper runs first. Turning grouping off removes the grouped layer, so
				// UpdateSorter can then build a sorted layer if Comparer still needs one. Turning
				// grouping on makes UpdateSorter find GroupBy set and leave no sorted layer.
				UpdateGrouper(true);
				UpdateSorter(false);
				ResetSortedIndicesSummaries();
				UpdateActualDataSource();
				RaiseSelectionChanged();
				RaiseDataChanged(GridDataControllerDataChangedType.GroupingChanged);
			}
		}
		public Predicate<IRowData> Predicate {
			get { return predicate; }
		}
		public bool AreGroupsInitiallyCollapsed {
			get { return areGroupsInitiallyCollapsed; }
			set {
				if(AreGroupsInitiallyCollapsed == value)
					return;
				// A grouped layer that already exists is updated at once; layers built later copy
				// the flag in UpdateGrouper.
				areGroupsInitiallyCollapsed = value;
				if(GroupedDataSource != null)
					GroupedDataSource.AreGroupsInitiallyCollapsed = AreGroupsInitiallyCollapsed;
			}
		}
		public bool SupportsSorting { get { return true; } }
		public int RowCount { get { return ActualDataSource.RowCount; } }
		public int GroupCount {
			get {
				if(IsGrouped)
					return GroupedDataSource.GroupCount;
				// Ungrouped data reports zero groups.
				return 0;
			}
		}
		List<ICancellableReader> readers = new List<ICancellableReader>();
		/// <summary>
		/// The empty inner source created here keeps FilteredDataSource, and so ActualDataSource,
		/// non-null before any DataSource is assigned.
		/// </summary>
		public GridDataController() {
			this.dataSource = new InnerGridDataSource();
			this.totalSummaries = new GridColumnSummaryCollection(this);
			this.groupSummaries = new GridColumnSummaryCollection(this);
			this.conditionalFormatSummaries = new GridColumnSummaryCollection(this);
			// Changes to the group summary list are pushed straight to the grouped layer, if one
			// exists.
			this.groupSummaries.CollectionChanged += OnGroupSummariesCollectionChanged;
			UpdateActualDataSource();
		}
		void OnGroupSummariesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateGroupSummaries();
		}
		void OnSortParametersChanging() {
			RaiseBeforeDataChanged(GridDataControllerDataChangedType.SortingChanged);
			UnsubscribeActualDataSourceEvents();
		}
		/// <summary>
		/// The grouper runs first, so an existing grouped layer picks up the new Comparer;
		/// UpdateSorter then builds, refreshes or drops the sorted layer. Neither call forces
		/// ResetIndexMap here.
		/// </summary>
		void OnSortParametersChanged() {
			UpdateGrouper(false);
			UpdateSorter(false);
			ResetSortedIndicesSummaries();
			UpdateActualDataSource();
			RaiseSelectionChanged();
			RaiseDataChanged(GridDataControllerDataChangedType.SortingChanged);
		}
		/// <summary>
		/// Carries the same change type that DataChanged reports once the change is complete.
		/// </summary>
		protected internal virtual void RaiseBeforeDataChanged(GridDataControllerDataChangedType type) {
			if(BeforeDataChanged != null) {
				var args = new GridDataControllerDataChangedEventArgs();
				args.ChangeType = type;
				BeforeDataChanged(this, args);
			}
		}
		protected internal virtual void RaiseDataChanged(GridDataControllerDataChangedType type) {
			if(DataChanged != null) {
				var args = new GridDataControllerDataChangedEventArgs();
				args.ChangeType = type;
				DataChanged(this, args);
			}
		}
		/// <summary>
		/// Hands RaiseSelectionChangedCore to the background dispatcher, so handlers run when the
		/// dispatcher processes it rather than inside the setter.
		/// </summary>
		protected virtual void RaiseSelectionChanged() {
			ActionDispatcher.BackgroudDispatcher.Equeue(RaiseSelectionChangedCore);
		}
		protected virtual void RaiseSelectionChangedCore() {
			if(SelectionChanged != null) {
				SelectionChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Returns the Allow value that handlers left on args, or true when nobody listens, so
		/// collapsing proceeds by default.
		/// </summary>
		protected virtual bool RaiseGroupRowCollapsing(RowAllowEventArgs args) {
			if(GroupRowCollapsing != null) {
				GroupRowCollapsing(this, args);
				return args.Allow;
			}
			return true;
		}
		/// <summary>
		/// Same default as collapsing: with no handler, expansion is allowed.
		/// </summary>
		protected virtual bool RaiseGroupRowExpanding(RowAllowEventArgs args) {
			if(GroupRowExpanding != null) {
				GroupRowExpanding(this, args);
				return args.Allow;
			}
			return true;
		}
		internal void RaiseCalculateCustomSummary(CustomSummaryEventArgs args) {
			if(CalculateCustomSummary != null)
				CalculateCustomSummary(this, args);
		}
		protected virtual void RaiseGroupRowCollapsed(RowEventArgs args) {
			if(GroupRowCollapsed != null)
				GroupRowCollapsed(this, args);
		}
		protected virtual void RaiseGroupRowExpanded(RowEventArgs args) {
			if(GroupRowExpanded != null)
				GroupRowExpanded(this, args);
		}
		/// <summary>
		/// reuseRow is passed down so the layer can fill an existing row object instead of making a
		/// new one.
		/// </summary>
		public IRowData GetRow(int rowHandle, IRowData reuseRow) {
			return ActualDataSource.GetRow(rowHandle, reuseRow);
		}
		protected virtual void RaiseRowCollectionChanged(NotifyCollectionChangedEventArgs e) {
			if(RowCollectionChanged != null)
				RowCollectionChanged(this, e);
		}
		bool UpdateFilter() {
			return false;
		}
		/// <summary>
		/// Returns true when the sorted layer was created, reconfigured, reset or removed. The
		/// layer is kept only while a Comparer is set, the source cannot sort itself and no
		/// grouping is active.
		/// </summary>
		bool UpdateSorter(bool forceSort) {
			// No sorted layer is built while DataSource is null.
			if(Comparer != null && DataSource != null && !DataSource.SupportsSorting && this.GroupBy == null) {
				bool result = false;
				if(sortedDataSource == null) {
					sortedDataSource = new SortedGridDataSource();
					this.sortedDataSource.Locker = this;
					result = true;
				}
				if(!object.Equals(sortedDataSource.Comparer, Comparer)) {
					sortedDataSource.Comparer = Comparer;
					result = true;
				}
				if(sortedDataSource.DataSource != FilteredDataSource) {
					sortedDataSource.DataSource = FilteredDataSource;
					result = true;
				}
				// A forced call rebuilds the index map even when comparer and source are
				// unchanged.
				if(forceSort) {
					sortedDataSource.ResetIndexMap();
					result = true;
				}
				return result;
			}
			if(sortedDataSource != null) {
				// Before the layer is dropped, the selected sorted position is translated through
				// IndexMap: with IndexMap [2, 0, 1] and sorted row 0 selected, underlying row 2
				// becomes selected.
				IList<int> indexMap = sortedDataSource.IndexMap;
				int selectedRow = indexMap == null ? -1 : sortedDataSource.SelectedRow;
				sortedDataSource = null;
				// At this point ActualDataSource is the unsorted layer. A null map leaves
				// selectedRow at -1, so the check stops before reading Count.
				if(selectedRow >= 0 && selectedRow < indexMap.Count)
					ActualDataSource.SelectedRow = indexMap[selectedRow];
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns true when the grouped layer was created, reconfigured, reset or removed.
		/// </summary>
		bool UpdateGrouper(bool forceRegroup) {
			if(GroupBy != null) {
				bool result = false;
				// The grouped layer sorts with Comparer itself, so a separate sorted layer is
				// discarded.
				sortedDataSource = null;
				if(groupedDataSource == null) {
					groupedDataSource = new GroupedGridDataSource();
					// A new layer gets event forwarding, the current group summaries and the
					// controller as its Locker.
					SubscribeGroupedDataSourceEvents();
					groupedDataSource.OnGroupSummariesChanged(GroupSummaries);
					this.groupedDataSource.Locker = this;
					result = true;
				}
				// The flag is copied on every call, so a refreshed layer follows
				// AreGroupsInitiallyCollapsed.
				groupedDataSource.AreGroupsInitiallyCollapsed = AreGroupsInitiallyCollapsed;
				if(groupedDataSource.DataSource != FilteredDataSource) {
					groupedDataSource.DataSource = FilteredDataSource;
					result = true;
				}
				if(groupedDataSource.GroupBy != GroupBy) {
					groupedDataSource.GroupBy = GroupBy;
					result = true;
				}
				if(!object.Equals(groupedDataSource.Comparer, Comparer)) {
					groupedDataSource.Comparer = Comparer;
					result = true;
				}
				if(forceRegroup) {
					groupedDataSource.ResetIndexMap();
					result = true;
				}
				return result | forceRegroup;
			}
			if(groupedDataSource != null) {
				// If a group header is selected, selection moves one row down. This goes through
				// the SelectedRow setter while the grouped layer is still active, before that
				// layer is unsubscribed and dropped.
				if(groupedDataSource.IsGroupRow(groupedDataSource.SelectedRow))
					SelectedRow = groupedDataSource.SelectedRow + 1;
				UnsubscribeGroupedDataSourceEvents();
				groupedDataSource = null;
				return true;
			}
			return false;
		}
		public void UpdateGroupSummaries() {
			if(groupedDataSource != null)
				groupedDataSource.OnGroupSummariesChanged(GroupSummaries);
		}
		void UpdateActualDataSource() {
			UnsubscribeActualDataSourceEvents();
			SubscribeActualDataSourceEvents();
		}
		void SubscribeActualDataSourceEvents() {
			var ds = ActualDataSource;
		}
		void UnsubscribeActualDataSourceEvents() {
			var ds = ActualDataSource;
		}
		void SubscribeGroupedDataSourceEvents() {
			if(GroupedDataSource == null)
				return;
			GroupedDataSource.GroupRowCollapsing += OnGroupRowCollapsing;
			GroupedDataSource.GroupRowCollapsed += OnGroupRowCollapsed;
			GroupedDataSource.GroupRowExpanding += OnGroupRowExpanding;
			GroupedDataSource.GroupRowExpanded += OnGroupRowExpanded;
		}
		void UnsubscribeGroupedDataSourceEvents() {
			if(GroupedDataSource == null)
				return;
			GroupedDataSource.GroupRowCollapsing -= OnGroupRowCollapsing;
			GroupedDataSource.GroupRowCollapsed -= OnGroupRowCollapsed;
			GroupedDataSource.GroupRowExpanding -= OnGroupRowExpanding;
			GroupedDataSource.GroupRowExpanded -= OnGroupRowExpanded;
		}
		void OnGroupRowCollapsing(object sender, RowAllowEventArgs e) {
			RaiseGroupRowCollapsing(e);
		}
		void OnGroupRowCollapsed(object sender, RowEventArgs e) {
			RaiseGroupRowCollapsed(e);
		}
		void OnGroupRowExpanding(object sender, RowAllowEventArgs e) {
			RaiseGroupRowExpanding(e);
		}
		void OnGroupRowExpanded(object sender, RowEventArgs e) {
			RaiseGroupRowExpanded(e);
		}
		public bool IsGroupRow(int rowHandle) {
			return IsGrouped && groupedDataSource.IsGroupRow(rowHandle);
		}
		public bool IsGroupCollapsed(int rowHandle) {
			return IsGrouped && groupedDataSource.IsGroupRowCollapsed(rowHandle);
		}
		public IGroupInfo GetGroupInfo(int rowHandle) {
			if(IsGrouped)
				return groupedDataSource.GetGroupInfo(rowHandle);
			return null;
		}
		public void CollapseGroup(int rowHandle, bool collapse) {
			if(IsGrouped) {
				if(collapse)
					groupedDataSource.CollapseGroup(rowHandle);
				else
					groupedDataSource.ExpandGroup(rowHandle);
			}
		}
		public void CollapseAllGroups(bool collapse) {
			if(IsGrouped) {
				if(collapse)
					groupedDataSource.CollapseAllGroups();
				else
					groupedDataSource.ExpandAllGroups();
			}
		}
		/// <summary>
		/// Clears total, group and conditional-format summaries; it runs whenever row contents may
		/// have changed.
		/// </summary>
		void ResetSummaries() {
			TotalSummaries.Reset();
			if(GroupedDataSource != null)
				GroupedDataSource.ResetGroupSummaries();
			ConditionalFormatSummaries.Reset();
		}
		/// <summary>
		/// Sorting or grouping changes only row order, so only the conditional-format sorted-index
		/// summaries are reset.
		/// </summary>
		void ResetSortedIndicesSummaries() {
			ConditionalFormatSummaries.ResetSortedIndicesSummaries();
		}
		void SubscribeDataSourceEvents() {
			if(DataSource != null)
				DataSource.RowCollectionChanged += OnDataSourceRowCollectionChanged;
		}
		void UnsubscribeDataSourceEvents() {
			if(DataSource != null)
				DataSource.RowCollectionChanged -= OnDataSourceRowCollectionChanged;
		}
		void OnDataSourceRowCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Move only reorders rows, so summaries are kept.
			if(e.Action != NotifyCollectionChangedAction.Move)
				ResetSummaries();
			RaiseRowCollectionChanged(e);
			// Move raises no DataChanged; Reset is reported as a whole source change.
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					RaiseDataChanged(GridDataControllerDataChangedType.DataSourceRowInserted);
					break;
				case NotifyCollectionChangedAction.Remove:
					RaiseDataChanged(GridDataControllerDataChangedType.DataSourceRowDeleted);
					break;
				case NotifyCollectionChangedAction.Replace:
					RaiseDataChanged(GridDataControllerDataChangedType.DataSourceRowChanged);
					break;
				case NotifyCollectionChangedAction.Reset:
					RaiseDataChanged(GridDataControllerDataChangedType.DataSourceChanged);
					break;
			}
		}
		public PropertyAccessor GetPropertyAccessor(string name) {
			// The detected type is cached until DataSource is replaced. A null result means no
			// accessor can be built.
			if(dataObjectType == null)
				dataObjectType = DetectDataObjectType();
			if(dataObjectType == null)
				return null;
			return PropertyAccessor.Create(dataObjectType, name);
		}
		/// <summary>
		/// Prefers the runtime type of the first row's DataObject. An empty source, a null row or a
		/// null data object falls back to inspecting the source's class chain.
		/// </summary>
		internal Type DetectDataObjectType() {
			IGridDataSource ds = this.DataSource;
			if(ds.RowCount <= 0)
				return TryDetectDataObjectTypeByDataSource(this.DataSource.GetType());
			IRowData row = ds.GetRow(0, null);
			if(row == null)
				return TryDetectDataObjectTypeByDataSource(this.DataSource.GetType());
			if(row.DataObject == null)
				return TryDetectDataObjectTypeByDataSource(this.DataSource.GetType());
			return row.DataObject.GetType();
		}
		/// <summary>
		/// Walks up the class chain until object. At each generic level with one type argument T, T
		/// is returned if DataSource is a GenericListGridDataSource&lt;T&gt;.
		/// </summary>
		Type TryDetectDataObjectTypeByDataSource(Type type) {
			var info = type.GetTypeInfo();
			if(info.IsGenericType) {
				Type[] typeArguments = info.GenericTypeArguments;
				if(typeArguments != null && typeArguments.Length == 1) {
					// For a class deriving from GenericListGridDataSource<Person>, the first level
					// is not generic, so recursion reaches the base, where T is Person and the
					// check succeeds.
					Type gtype = typeof(GenericListGridDataSource<>).MakeGenericType(typeArguments);
					if(gtype.GetTypeInfo().IsAssignableFrom(DataSource.GetType().GetTypeInfo()))
						return typeArguments[0];
				}
			}
			if(info.BaseType != null && info.BaseType != typeof(object))
				return TryDetectDataObjectTypeByDataSource(info.BaseType);
			return null;
		}
		public void CancelReaders() {
			// Each reader is cancelled and the list cleared under one lock, so readers added
			// meanwhile wait until this finishes.
			lock(readers) {
				for(int i = 0, readersCount = readers.Count; i < readersCount; i++) {
					readers[i].Cancel();
				}
				readers.Clear();
			}
		}
		public void ResetSelection() {
			ActualDataSource.ResetSelection();
		}
		/// <summary>
		/// Returns null when the row at that handle does not implement IEditableRowData.
		/// </summary>
		public IEditableRowData BeginEditRow(int rowHandle) {
			return GetRow(rowHandle, null) as IEditableRowData;
		}
		/// <summary>
		/// A null row is ignored; otherwise the layer is told the row was replaced, then summaries
		/// reset and DataChanged raised.
		/// </summary>
		public void EndEditRow(IEditableRowData rowData) {
			if(rowData == null)
				return;
			ActualDataSource.NotifyRowReplaced(rowData.RowHandle);
			ResetSummaries();
			RaiseDataChanged(GridDataControllerDataChangedType.DataSourceRowChanged);
		}
		IEditableRowData IGridDataSource.CreateNewRow() {
			return ActualDataSource.CreateNewRow();
		}
		int IGridDataSource.AddNewRow(IEditableRowData rowData) {
			return ActualDataSource.AddNewRow(rowData);
		}
		public void DeleteRow(int rowHandle) {
			// The source's own notification is suppressed during the delete, so exactly one Remove
			// notification is raised below.
			UnsubscribeDataSourceEvents();
			int deletedIndex;
			try {
				deletedIndex = ActualDataSource.DeleteRow(rowHandle);
			}
			finally {
				SubscribeDataSourceEvents();
			}
			// int.MinValue from the layer means nothing was deleted. The notification carries the
			// view's row handle, not a source index.
			if(deletedIndex != int.MinValue) {
				var args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new object[] { rowHandle }, rowHandle);
				OnDataSourceRowCollectionChanged(this, args);
			}
		}
		/// <summary>
		/// Unlike the public DeleteRow, this forwards directly, with no suppression or extra
		/// notification.
		/// </summary>
		int IGridDataSource.DeleteRow(int rowHandle) {
			return ActualDataSource.DeleteRow(rowHandle);
		}
		public IEditableRowData AddNewRow() {
			return ActualDataSource.CreateNewRow();
		}
		public int EndEditNewRow(IEditableRowData rowData) {
			// int.MinValue signals that no row was added.
			if(rowData == null)
				return int.MinValue;
			return ActualDataSource.AddNewRow(rowData);
		}
		public void RefreshData() {
			ActualDataSource.RefreshData();
		}
		public IList<GridColumn> GenerateColumns() {
			return ActualDataSource.GenerateColumns();
		}
		/// <summary>
		/// Returns the first matching row handle in the current view, or int.MinValue for a null
		/// predicate or no match. One row object is reused across GetRow calls, and when grouped,
		/// group rows are tested too.
		/// </summary>
		public int FindRow(Predicate<IRowData> predicate) {
			if(predicate == null)
				return int.MinValue;
			IRowData row = null;
			for(int i = 0, count = RowCount; i < count; i++) {
				row = GetRow(i, row);
				if(predicate(row))
					return i;
			}
			return int.MinValue;
		}
		/// <summary>
		/// Converts a view handle, which may be sorted or grouped, to the underlying source's
		/// handle.
		/// </summary>
		public int GetSourceRowIndex(int rowHandle) {
			return ActualDataSource.GetSourceRowHandle(rowHandle);
		}
	}
}
