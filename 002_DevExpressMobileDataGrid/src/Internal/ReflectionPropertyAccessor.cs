using System;
using System.Reflection;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Property access through PropertyInfo, for runtimes that cannot compile getters.
	/// </summary>
	public class ReflectionPropertyAccessor : PropertyAccessor {
		readonly PropertyInfo property;
		public override Type PropertyType {
			get { return property.PropertyType; }
		}
		public ReflectionPropertyAccessor(Type objectType, string propertyName, PropertyInfo property) :
			base(objectType, propertyName) {
			this.property = property;
		}
		public override object GetValue(object obj) {
			return property.GetValue(obj);
		}
		public override T GetValueGeneric<T>(object obj) {
			return (T)GetValue(obj);
		}
		public override void SetValue(object obj, object value) {
			SetPropertyValue(obj, value, property);
		}
		/// <summary>
		/// Null and assignable values are stored directly; others go through Convert.ChangeType.
		/// </summary>
		internal static void SetPropertyValue(object obj, object value, PropertyInfo property) {
			if(value != null && !property.PropertyType.GetTypeInfo().IsAssignableFrom(value.GetType().GetTypeInfo()))
				value = System.Convert.ChangeType(value, property.PropertyType);
			property.SetValue(obj, value);
		}
	}
}
