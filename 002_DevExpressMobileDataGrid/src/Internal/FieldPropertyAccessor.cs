/*
 * Property accessor backed by a reflected field. Reads go straight through FieldInfo, and writes
 * convert the value to the field type when it is not directly assignable.
 */
using System;
using System.Reflection;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class FieldPropertyAccessor : PropertyAccessor {
		readonly FieldInfo property;
		public override Type PropertyType {
			get { return property.FieldType; }
		}
		public FieldPropertyAccessor(Type objectType, string propertyName, FieldInfo property) : 
			base(objectType, property.Name) {
			this.property = property;
		}
		public override object GetValue(object obj) {
			return property.GetValue(obj);
		}
		public override T GetValueGeneric<T>(object obj) {
			// This is an unboxing cast, so reading an int field as long throws
			// InvalidCastException.
			return (T)GetValue(obj);
		}
		public override void SetValue(object obj, object value) {
			SetFieldValue(obj, value, property);
		}
		internal static void SetFieldValue(object obj, object value, FieldInfo field) {
			if(value == null || field.FieldType.GetTypeInfo().IsAssignableFrom(value.GetType().GetTypeInfo())) {
				field.SetValue(obj, value);
				return;
			}
			// Example: an int 5 written to a double field becomes 5.0; values that Convert cannot
			// handle throw here.
			value = System.Convert.ChangeType(value, field.FieldType);
			field.SetValue(obj, value);
		}
	}
}
