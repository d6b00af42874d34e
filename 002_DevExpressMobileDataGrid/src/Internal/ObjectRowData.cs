/*
 * Wraps one data object as a grid row. Named fields are read and written through accessors looked
 * up in a shared PropertyAccessorCache by the object's runtime type and field name.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	public class ObjectRowData : IEditableRowData, IRowData {
		private object obj;
		private int rowHandle;
		private readonly PropertyAccessorCache cache;
		public object DataObject {
			get { return obj; }
			// The internal setter lets the same row instance point at another object.
			internal set { obj = value; }
		}
		public int RowHandle {
			get { return rowHandle; }
			set { rowHandle = value; }
		}
		ObjectRowData(object obj, int rowHandle, PropertyAccessorCache cache) {
			this.obj = obj;
			this.rowHandle = rowHandle;
			this.cache = cache;
		}
		public static ObjectRowData Create(object obj, int rowHandle, PropertyAccessorCache cache) {
			return new ObjectRowData(obj, rowHandle, cache);
		}
		public object GetFieldValue(string fieldName) {
			// The lookup calls GetType, so obj must be non-null. An unknown field yields null
			// here, default(T) in the generic version, and no change in SetFieldValue.
			PropertyAccessor accessor = cache.GetAccessor(obj.GetType(), fieldName);
			return accessor == null ? null : accessor.GetValue(obj);
		}
		public T GetFieldValueGeneric<T>(string fieldName) {
			PropertyAccessor accessor = cache.GetAccessor(obj.GetType(), fieldName);
			return accessor == null ? default(T) : accessor.GetValueGeneric<T>(obj);
		}
		public void SetFieldValue(string fieldName, object value) {
			PropertyAccessor accessor = cache.GetAccessor(obj.GetType(), fieldName);
			if(accessor != null)
				accessor.SetValue(obj, value);
		}
	}
}
