using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Reads and writes one named member of a row object. Create picks compiled getters where the
	/// runtime can compile code, else plain reflection.
	/// </summary>
	public abstract class PropertyAccessor {
		readonly Type objectType;
		readonly string propertyName;
		public Type ObjectType { get { return objectType; } }
		public string PropertyName { get { return propertyName; } }
		public abstract Type PropertyType { get; }
		protected PropertyAccessor(Type objectType, string propertyName) {
			this.objectType = objectType;
			this.propertyName = propertyName;
		}
		public abstract object GetValue(object obj);
		public abstract T GetValueGeneric<T>(object obj);
		public abstract void SetValue(object obj, object value);
		/// <summary>
		/// Looks for a public instance property, then a public instance field, of that name.
		/// Returns null when the type has neither.
		/// </summary>
		public static PropertyAccessor Create(Type objectType, string propertyName) {
			if(objectType == null || string.IsNullOrEmpty(propertyName))
				return null;
			PropertyInfo property = objectType.GetRuntimeProperty(propertyName);
			if(property != null && (property.GetMethod == null || !property.GetMethod.IsPublic || property.GetMethod.IsStatic || property.GetIndexParameters().Length > 0))
				property = null;
			FieldInfo field = property != null ? null : objectType.GetRuntimeField(propertyName);
			if(field != null && (!field.IsPublic || field.IsStatic))
				field = null;
			if(property == null && field == null)
				return null;
			if(RuntimeFeature.IsDynamicCodeCompiled)
				return new LinqPropertyAccessor(objectType, propertyName, property, field);
			if(property != null)
				return new ReflectionPropertyAccessor(objectType, propertyName, property);
			return new FieldPropertyAccessor(objectType, propertyName, field);
		}
	}
}
