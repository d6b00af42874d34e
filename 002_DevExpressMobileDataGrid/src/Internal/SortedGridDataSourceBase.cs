namespace DevExpress.Mobile.DataGrid.Internal {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using DevExpress.Data;
	using System.Reflection;
	using Xamarin.Forms;
#if !WINDOWS_PHONE
	using Object = System.Object;
#endif
	public abstract class SortedGridDataSourceBase : TransformationGridDataSource {
		SortDescriptor<IRowData> comparer;
		public override bool SupportsSorting { get { return DataSource != null; } }
		protected virtual bool SupportsFastSorting { get { return Comparer != null && Comparer.IsSingleColumn && Comparer.FieldType != null && Comparer.FieldType != typeof(object); } }
		protected virtual SortDescriptor<IRowData> FastSortComparer { get { return Comparer; } }
		public SortDescriptor<IRowData> Comparer {
			get { return comparer; }
			set {
				if (object.Equals(comparer, value))
					return;
				AssignSortDescriptor(value);
			}
		}
		protected override int CalculateRowCount() {
			if (DataSource != null)
				return DataSource.RowCount;
			return 0;
		}
		protected virtual void AssignSortDescriptor(SortDescriptor<IRowData> value) {
			SetSortDescriptorCore(value);
			UpdateIndexMap();
		}
		protected void SetSortDescriptorCore(SortDescriptor<IRowData> value) {
			this.comparer = value;
		}
		protected override CreateIndexMapResult CreateIndexMap() {
			return CreateSortedIndexMap(CreateComparer(true), true);
		}
		protected CreateIndexMapResult CreateSortedIndexMap(IComparer<int> comparer, bool syncSelection) {
			int count = DataSource == null ? 0 : DataSource.RowCount;
			var indexMap = new List<int>(count);
			for (int n = 0; n < count; n++) indexMap.Add(n);
			CreateIndexMapResult result = new CreateIndexMapResult();
			result.IndexMap = indexMap;
			result.ShouldResetSelection = true;
			if (comparer != null) {
				DataSource.BeginSort();
				try {
					if (SupportsFastSorting) {
						FastSortIndexMap(indexMap, FastSortComparer, comparer);
					}
					else
						MergeSort.Sort<int>(indexMap, 0, indexMap.Count - 1, comparer);
				} finally {
					DataSource.EndSort();
				}
			}
			if (syncSelection) {
				for (int row = 0; row < count; row++) {
					if (IsSelectedSourceRow(indexMap[row])) {
						result.NewSelectionRow = row;
						result.ShouldResetSelection = false;
						break;
					}
				}
			}
			return result;
		}
		void FastSortIndexMap(List<int> indexMap, SortDescriptor<IRowData> descriptor, IComparer<int> defaultComparer) {
			if(Device.OS == TargetPlatform.iOS) {
				FastSortIndexMapKnownTypes(indexMap, descriptor, defaultComparer);
				return;
			}
			FastSortIndexMapGeneric(indexMap, descriptor);
		}
		void FastSortIndexMapKnownTypes(List<int> indexMap, SortDescriptor<IRowData> descriptor, IComparer<int> defaultComparer) {
			if(descriptor.SortMode == ColumnSortMode.DisplayText && descriptor.FieldValueVisitor != null && descriptor.FieldValueVisitor.FieldValueType == typeof(string)){
				FastSortIndexMapGenericField<string>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(string)){
				FastSortIndexMapGenericField<string>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(int)){
				FastSortIndexMapGenericField<int>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(bool)){
				FastSortIndexMapGenericField<bool>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(double)){
				FastSortIndexMapGenericField<double>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(decimal)){
				FastSortIndexMapGenericField<decimal>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(DateTime)){
				FastSortIndexMapGenericField<DateTime>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(float)){
				FastSortIndexMapGenericField<float>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(long)){
				FastSortIndexMapGenericField<long>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(short)){
				FastSortIndexMapGenericField<short>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(uint)){
				FastSortIndexMapGenericField<uint>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(byte)){
				FastSortIndexMapGenericField<byte>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(sbyte)){
				FastSortIndexMapGenericField<sbyte>(indexMap, descriptor);
				return;
			}
			if(descriptor.FieldType == typeof(ulong)){
				FastSortIndexMapGenericField<ulong>(indexMap, descriptor);
				return;
			}
			MergeSort.Sort<int>(indexMap, 0, indexMap.Count - 1, defaultComparer);
		}
		void FastSortIndexMapGenericField<T>(List<int> indexMap, SortDescriptor<IRowData> descriptor){
			int[] rowHandles = indexMap.ToArray();
			DataSource.PopulateSourceRowHandles(rowHandles);
			T[] values = new T[rowHandles.Length];
			DataSource.PopulateColumnValues<T>(rowHandles, descriptor.FieldName, values, descriptor.FieldValueVisitor);
			MergeSort2.Sort<T>(values, 0, rowHandles.Length - 1, Comparer<T>.Default, indexMap);
		}
		void FastSortIndexMapGeneric(List<int> indexMap, SortDescriptor<IRowData> descriptor) {
			int[] rowHandles = indexMap.ToArray();
			DataSource.PopulateSourceRowHandles(rowHandles);
			Type elementType = descriptor.FieldValueVisitor == null || descriptor.FieldValueVisitor.ActualSortMode != ColumnSortMode.DisplayText ? descriptor.FieldType : descriptor.FieldValueVisitor.FieldValueType;
			Array values = Array.CreateInstance(elementType, rowHandles.Length);
			MethodInfo genericPopulate = typeof(IGridDataSourceSupportSortCache).GetTypeInfo().GetDeclaredMethod("PopulateColumnValues");
			MethodInfo populate = genericPopulate.MakeGenericMethod(elementType);
			populate.Invoke(DataSource, new object[] { rowHandles, descriptor.FieldName, values, descriptor.FieldValueVisitor });
			Type comparerType = typeof(Comparer<>).MakeGenericType(elementType);
			PropertyInfo comparerProperty = comparerType.GetTypeInfo().GetDeclaredProperty("Default");
			var comparer = comparerProperty.GetValue(null);
			MethodInfo genericSort = typeof(MergeSort2).GetTypeInfo().GetDeclaredMethod("Sort");
			MethodInfo sort = genericSort.MakeGenericMethod(elementType);
			sort.Invoke(null, new object[] { values, 0, rowHandles.Length - 1, comparer, indexMap });
		}
		protected internal virtual IComparer<int> CreateComparer(bool compareRowHandles) {
			if (DataSource == null || Comparer == null)
				return null;
			return new RowComparer() { DataSource = DataSource, Comparer = Comparer.Comparer };
		}
		protected class RowComparer : IComparer<int>, ICloneable {
			IRowData cachedRowX;
			IRowData cachedRowY;
			public IGridDataSource DataSource { get; set; }
			public IComparer<IRowData> Comparer { get; set; }
			public int Compare(int x, int y) {
				cachedRowX = DataSource.GetRow(x, cachedRowX);
				cachedRowY = DataSource.GetRow(y, cachedRowY);
				var rowX = cachedRowX;
				var rowY = cachedRowY;
				int result = Comparer.Compare(rowX, rowY);
				return result == 0 ? System.Collections.Generic.Comparer<int>.Default.Compare(rowX.RowHandle, rowY.RowHandle) : result;
			}
			public object Clone() {
				return new RowComparer() { DataSource = DataSource, Comparer = Comparer };
			}
		}
		protected override int OnDataSourceCollectionChangedCore(object sender, NotifyCollectionChangedEventArgs e) {
			if (IndexMap == null)
				return OnDataSourceCollectionReset();
			switch (e.Action) {
				case NotifyCollectionChangedAction.Add:
					return OnRowsAdded(e);
				case NotifyCollectionChangedAction.Remove:
					return OnRowsRemoved(e);
				case NotifyCollectionChangedAction.Replace:
					return OnRowsReplaced(e);
				default:
					return base.OnDataSourceCollectionChangedCore(sender, e);
			}
		}
		protected SortedGridDataSourceBase() { }
		#region Index Mapping
		void IncrementIndices(int from, int increment) {
			int count = IndexMap.Count;
			for (int n = 0; n < count; n++) {
				if (IndexMap[n] >= from)
					IndexMap[n] += increment;
			}
		}
		int IncrementIndicesAndRemove(int from, int increment) {
			int result = -1;
			int count = IndexMap.Count;
			for (int n = count - 1; n >= 0; n--) {
				if (IndexMap[n] > from)
					IndexMap[n] += increment;
				else if (IndexMap[n] == from) {
					IndexMap.RemoveAt(n);
					result = n;
				}
			}
			return result;
		}
		int OnRowsAdded(NotifyCollectionChangedEventArgs e) {
			if (e.NewItems.Count > 1)
				return OnDataSourceCollectionReset();
			IncrementIndices(e.NewStartingIndex, 1);
			int position = IndexMap.BinarySearch(0, IndexMap.Count, e.NewStartingIndex, CreateComparer(true));
			if (position < 0)
				position = ~position;
			IndexMap.Insert(position, e.NewStartingIndex);
			if (SelectedRow >= position)
				SelectedRow++;
			CustomNotifyCollectionChangedEventArgs args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new int[] { e.NewStartingIndex }, position);
			args.RowHandle = position;
			RaiseRowCollectionChanged(args);
			return args.RowHandle;
		}
		int OnRowsRemoved(NotifyCollectionChangedEventArgs e) {
			if (e.OldItems.Count > 1)
				return OnDataSourceCollectionReset();
			int pos = IncrementIndicesAndRemove(e.OldStartingIndex, -1);
			if (SelectedRow >= pos)
				SelectedRow = Math.Max(0, SelectedRow - 1);
			CustomNotifyCollectionChangedEventArgs args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new int[] { pos }, pos);
			args.RowHandle = pos;
			RaiseRowCollectionChanged(args);
			return args.RowHandle;
		}
		protected int OnRowReplacedCore(int sourceRowIndex, int sourceRowIndexToInsert, int from, int to, IComparer<int> comparer) {
			int indexToDelete = -1;
			for (int i = from; i <= to; i++) {
				if (IndexMap[i] == sourceRowIndex) {
					indexToDelete = i;
					break;
				}
			}
			int newRowIndex = IndexMap.BinarySearch(from, indexToDelete - from, sourceRowIndex, comparer);
			if (newRowIndex < 0)
				newRowIndex = ~newRowIndex;
			if (newRowIndex >= indexToDelete) {
				newRowIndex = IndexMap.BinarySearch(indexToDelete + 1, to - indexToDelete, sourceRowIndex, comparer);
				if (newRowIndex < 0)
					newRowIndex = ~newRowIndex;
				newRowIndex--;
			}
			if (newRowIndex == indexToDelete)
				return int.MinValue;
			bool hasSelectedRow = (SelectedRow == indexToDelete);
			int selRow = SelectedRow;
			if (indexToDelete <= selRow)
				selRow--;
			IndexMap.RemoveAt(indexToDelete);
			CustomNotifyCollectionChangedEventArgs removeArgs = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new int[] { sourceRowIndex }, indexToDelete);
			RaiseRowCollectionChanged(removeArgs);
			if (newRowIndex <= selRow)
				selRow++;
			IndexMap.Insert(newRowIndex, sourceRowIndexToInsert);
			if (hasSelectedRow)
				SelectedRow = Math.Max(0, newRowIndex);
			else if (selRow != SelectedRow)
				SelectedRow = Math.Max(0, selRow);
			CustomNotifyCollectionChangedEventArgs args = new CustomNotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new int[] { sourceRowIndexToInsert }, newRowIndex);
			args.RowHandle = newRowIndex;
			RaiseRowCollectionChanged(args);
			return args.RowHandle;
		}
		int OnRowsReplaced(NotifyCollectionChangedEventArgs e) {
			if (e.NewItems.Count > 1)
				return OnDataSourceCollectionReset();
			return OnRowReplacedCore(e.NewStartingIndex, e.NewStartingIndex, 0, IndexMap.Count - 1, CreateComparer(true));
		}
		#endregion
	}
}
