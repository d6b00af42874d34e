/*
 * Wraps one data object together with its row handle, and reads or writes its members by name
 * through accessors from a shared PropertyAccessorCache.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
	public class GenericRowData<T> : IEditableRowData, IRowData {
		readonly PropertyAccessorCache cache;
		T obj;
		int rowHandle;
		public int RowHandle {
			get { return rowHandle; }
			set { rowHandle = value; }
		}
		public object DataObject {
			get { return obj; }
			// The cast throws InvalidCastException when the new object is not a T.
			internal set { obj = (T)value; }
		}
		/// <summary>
		/// Construction goes through Create.
		/// </summary>
		GenericRowData(T obj, int rowHandle, PropertyAccessorCache cache) {
			this.obj = obj;
			this.rowHandle = rowHandle;
			this.cache = cache;
		}
		public static GenericRowData<T> Create(T obj, int rowHandle, PropertyAccessorCache cache) {
			return new GenericRowData<T>(obj, rowHandle, cache);
		}
		public object GetFieldValue(string fieldName) {
			// Lookup uses the object's runtime type, not T, so members declared on derived types
			// are found; unknown names read as null.
			PropertyAccessor accessor = cache.GetAccessor(obj.GetType(), fieldName);
			return accessor != null ? accessor.GetValue(obj) : null;
		}
		public TValue GetFieldValueGeneric<TValue>(string fieldName) {
			PropertyAccessor accessor = cache.GetAccessor(obj.GetType(), fieldName);
			// A missing accessor yields default(TValue), such as 0 for int, which cannot be told
			// apart from a real zero.
			return accessor != null ? accessor.GetValueGeneric<TValue>(obj) : default(TValue);
		}
		public void SetFieldValue(string fieldName, object value) {
			PropertyAccessor accessor = cache.GetAccessor(obj.GetType(), fieldName);
			// Writes to names with no accessor are ignored.
			if(accessor != null) accessor.SetValue(obj, value);
		}
	}
}
