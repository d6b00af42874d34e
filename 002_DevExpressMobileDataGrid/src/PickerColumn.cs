using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Mobile.Core;
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid {
	/// <summary>
	/// A column whose value is picked from ItemsSource. ValueMember names the item member stored
	/// in the row, DisplayMember the one shown; without them the item itself is both.
	/// </summary>
	public class PickerColumn : GridColumn {
		public static readonly Xamarin.Forms.BindableProperty ItemsSourceProperty = BindingUtils.CreateProperty<PickerColumn, IEnumerable>(p => p.ItemsSource, null);
		public static readonly Xamarin.Forms.BindableProperty DisplayMemberProperty = BindingUtils.CreateProperty<PickerColumn, string>(p => p.DisplayMember, null);
		public static readonly Xamarin.Forms.BindableProperty ValueMemberProperty = BindingUtils.CreateProperty<PickerColumn, string>(p => p.ValueMember, null);
		public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
		public string DisplayMember { get { return (string)GetValue(DisplayMemberProperty); } set { SetValue(DisplayMemberProperty, value); } }
		public string ValueMember { get { return (string)GetValue(ValueMemberProperty); } set { SetValue(ValueMemberProperty, value); } }
		protected override Type GetComparerPropertyType() {
			if(PropertyAccessor == null || PropertyAccessor.PropertyType == null)
				return null;
			return PropertyAccessor.PropertyType;
		}
		protected internal override void Visit(IGridColumnVisitor visitor) {
			visitor.Visit(this);
		}
		internal IList<object> GetItems() {
			List<object> items = new List<object>();
			if(ItemsSource != null)
				foreach(object item in ItemsSource)
					items.Add(item);
			return items;
		}
		internal object GetItemValue(object item) {
			return GetMember(item, ValueMember);
		}
		internal string GetItemText(object item) {
			return DisplayTextHelper.Instance.GetDisplayText(DisplayFormat, GetMember(item, DisplayMember));
		}
		/// <summary>
		/// The display text of the item whose value equals value; a value no item has is shown as
		/// it is.
		/// </summary>
		public string GetActualDisplayText(object value) {
			foreach(object item in GetItems()) {
				if(object.Equals(GetItemValue(item), value))
					return GetItemText(item);
			}
			return DisplayTextHelper.Instance.GetDisplayText(DisplayFormat, value);
		}
		static object GetMember(object item, string member) {
			if(item == null || string.IsNullOrEmpty(member))
				return item;
			PropertyAccessor accessor = PropertyAccessor.Create(item.GetType(), member);
			return accessor == null ? item : accessor.GetValue(item);
		}
	}
}
