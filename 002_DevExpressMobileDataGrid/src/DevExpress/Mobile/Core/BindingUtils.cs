using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	public static class BindingUtils {
		/// <summary>
		/// Creates a bindable property named after the property the getter reads, of type TProperty,
		/// declared by TDeclarer, with the given default and change callback.
		/// </summary>
		public static BindableProperty CreateProperty<TDeclarer, TProperty>(Expression<Func<TDeclarer, TProperty>> getter, TProperty defaultValue, BindableProperty.BindingPropertyChangedDelegate<TProperty> propertyChanged = null) {
			BindableProperty.BindingPropertyChangedDelegate changed = null;
			if(propertyChanged != null)
				changed = (bindable, oldValue, newValue) => propertyChanged(bindable, (TProperty)oldValue, (TProperty)newValue);
			return BindableProperty.Create(GetPropertyName(getter.Body), typeof(TProperty), typeof(TDeclarer), defaultValue, propertyChanged: changed);
		}
		static string GetPropertyName(Expression body) {
			UnaryExpression convert = body as UnaryExpression;
			if(convert != null)
				body = convert.Operand;
			MemberExpression member = body as MemberExpression;
			if(member == null)
				throw new ArgumentException("The getter must read a property.", "getter");
			return member.Member.Name;
		}
	}
}
