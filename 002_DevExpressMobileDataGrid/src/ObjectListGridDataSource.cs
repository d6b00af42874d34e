using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// Rows of an IList, row handle = list index. A list that raises INotifyCollectionChanged has
	/// its changes passed on as RowCollectionChanged.
	/// </summary>
	public class ObjectListGridDataSource : IGridDataSource {
		readonly PropertyAccessorCache cache = new PropertyAccessorCache();
		IList list;
		public event NotifyCollectionChangedEventHandler RowCollectionChanged;
		public event NotifyCollectionChangedEventHandler GroupCollectionChanged;
		protected PropertyAccessorCache Cache { get { return cache; } }
		public IList List {
			get { return list; }
			set {
				if(list == value)
					return;
				INotifyCollectionChanged notifier = list as INotifyCollectionChanged;
				if(notifier != null)
					notifier.CollectionChanged -= OnListCollectionChanged;
				list = value;
				notifier = list as INotifyCollectionChanged;
				if(notifier != null)
					notifier.CollectionChanged += OnListCollectionChanged;
				OnListCollectionChanged(list, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}
		public int RowCount { get { return list == null ? 0 : list.Count; } }
		public int SelectedRow { get; set; }
		public bool SupportsSorting { get { return false; } }
		void OnListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if(RowCollectionChanged != null)
				RowCollectionChanged(this, e);
		}
		/// <summary>
		/// Returns null for a handle outside the list. A reuseRow of this source's kind is
		/// refilled instead of allocating a new row.
		/// </summary>
		public virtual IRowData GetRow(int rowHandle, IRowData reuseRow) {
			if(rowHandle < 0 || rowHandle >= RowCount)
				return null;
			object obj = list[rowHandle];
			ObjectRowData row = reuseRow as ObjectRowData;
			if(row == null)
				return ObjectRowData.Create(obj, rowHandle, cache);
			row.DataObject = obj;
			row.RowHandle = rowHandle;
			return row;
		}
		/// <summary>
		/// Makes an object of the list's item type (the generic argument, else the first item's
		/// type) with its parameterless constructor; null when there is no such type.
		/// </summary>
		public virtual IEditableRowData CreateNewRow() {
			Type itemType = GetItemType();
			if(itemType == null)
				return null;
			return ObjectRowData.Create(Activator.CreateInstance(itemType), int.MinValue, cache);
		}
		protected Type GetItemType() {
			if(list == null)
				return null;
			foreach(Type type in list.GetType().GetTypeInfo().ImplementedInterfaces) {
				TypeInfo info = type.GetTypeInfo();
				if(info.IsGenericType && info.GetGenericTypeDefinition() == typeof(IList<>) && info.GenericTypeArguments[0] != typeof(object))
					return info.GenericTypeArguments[0];
			}
			return list.Count > 0 && list[0] != null ? list[0].GetType() : null;
		}
		/// <summary>
		/// Appends the row's object and returns its handle; int.MinValue for a null row.
		/// </summary>
		public int AddNewRow(IEditableRowData rowData) {
			if(rowData == null || list == null)
				return int.MinValue;
			return list.Add(rowData.DataObject);
		}
		/// <summary>
		/// Returns the deleted handle, or int.MinValue when there is no such row.
		/// </summary>
		public int DeleteRow(int rowHandle) {
			if(rowHandle < 0 || rowHandle >= RowCount)
				return int.MinValue;
			list.RemoveAt(rowHandle);
			return rowHandle;
		}
	}
}
