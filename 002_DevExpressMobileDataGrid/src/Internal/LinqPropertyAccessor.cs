/*
 * Reads and writes one named member of ObjectType. The constructor compiles an object-in,
 * object-out getter for the member found by name. Typed getters are compiled on first use for each
 * requested type and then cached. Writes go through the given PropertyInfo, or else the FieldInfo,
 * and PropertyType comes from whichever of the two is given.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class LinqPropertyAccessor : PropertyAccessor {
		readonly PropertyInfo property;
		readonly FieldInfo field;
		readonly Func<object, object> getter;
		Type propertyType;
		public override Type PropertyType { get { return propertyType; } }
		/// <summary>
		/// Holds one compiled Func&lt;object, T&gt; per T, stored as object because the delegate
		/// type differs per entry.
		/// </summary>
		readonly Dictionary<Type, object> genericGetters = new Dictionary<Type, object>();
		public LinqPropertyAccessor(Type objectType, string propertyName, PropertyInfo property, FieldInfo field)
			: base(objectType, propertyName) {
			this.property = property;
			this.field = field;
			var param = Expression.Parameter(typeof(object), "d");
			var result = Expression.Variable(typeof(object), "final");
			// The compiled body is ((ObjectType)d).PropertyName boxed to object.
			// Expression.PropertyOrField throws when ObjectType has no such property or field, so
			// a bad name fails here rather than on the first read.
			var getExpr = this.GenerateGetPropertyExpression(result, param, this.PropertyName);
			var block = Expression.Block(new ParameterExpression[] { result }, getExpr, result);
			this.getter = Expression.Lambda<Func<object, object>>(block, new[] { param }).Compile();
			// With neither a property nor a field given, PropertyType stays null.
			if(property != null)
				this.propertyType = property.PropertyType;
			else if(field != null)
				this.propertyType = field.FieldType;
		}
		private Expression GenerateGetPropertyExpression(ParameterExpression result, Expression instance, string propertyName) {
			var conv1 = Expression.Convert(instance, ObjectType);
			var expr1 = Expression.PropertyOrField(conv1, propertyName);
			var conv2 = Expression.Convert(expr1, typeof(object));
			return Expression.Assign(result, conv2);
		}
		private Expression GenerateGetPropertyExpressionGeneric<T>(ParameterExpression result, Expression instance, string propertyName) {
			var conv1 = Expression.Convert(instance, ObjectType);
			var expr1 = Expression.PropertyOrField(conv1, propertyName);
			// The member value is converted to T, so value-type members are boxed or lifted as
			// needed. Building the getter throws if no such conversion exists.
			var conv2 = expr1.Type == typeof(T) ? (Expression)expr1 : Expression.Convert(expr1, typeof(T));
			return Expression.Assign(result, conv2);
		}
		public override object GetValue(object obj) {
			return getter(obj);
		}
		public override T GetValueGeneric<T>(object obj) {
			return GetGenericGetter<T>()(obj);
		}
		private Func<object, T> GetGenericGetter<T>() {
			Type propertyType = typeof(T);
			object cachedGetter;
			// The first call for a given T compiles a getter, and later calls with the same T
			// reuse it. For an int member, T = long gets a converting getter and T = int a direct
			// one.
			if(!genericGetters.TryGetValue(propertyType, out cachedGetter)) {
				cachedGetter = CreateGenericGetter<T>();
				genericGetters[propertyType] = cachedGetter;
			}
			return (Func<object, T>)cachedGetter;
		}
		private Func<object, T> CreateGenericGetter<T>() {
			var param = Expression.Parameter(typeof(object), "d");
			var result = Expression.Variable(typeof(T), "final");
			var getExpr = this.GenerateGetPropertyExpressionGeneric<T>(result, param, this.PropertyName);
			var block = Expression.Block(new ParameterExpression[] { result }, getExpr, result);
			return Expression.Lambda<Func<object, T>>(block, new[] { param }).Compile();
		}
		public override void SetValue(object obj, object value) {
			// The property wins when both are given; with neither, nothing is written.
			if(property != null)
				ReflectionPropertyAccessor.SetPropertyValue(obj, value, property);
			else if(field != null)
				FieldPropertyAccessor.SetFieldValue(obj, value, field);
		}
	}
}
