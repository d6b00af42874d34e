/*
 * Wraps a Picker that is created on first access to Editor and lists the column's items by their
 * text. EditValue and the picker stay in step both ways: a picked index sets EditValue to that
 * item's value, and a new EditValue selects the first item whose value equals it. A two-way
 * binding made by CreateEditValueBinding joins EditValue to its source.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Editor of a picker column: a Picker listing the column's items by their display text; the
	/// edit value is the picked item's value.
	/// </summary>
	public class PickerBaseEdit : BindableObject, IBaseEdit, IBindableEditValue {
		public static readonly BindableProperty EditValueProperty = BindableProperty.Create("EditValue", typeof(object), typeof(PickerBaseEdit), null, BindingMode.TwoWay, propertyChanged: OnEditValueChanged);
		Picker editor;
		IList<object> items = new List<object>();
		public event EventHandler IsFocusedChanged;
		public PickerColumn Column { get; set; }
		GridColumn IBaseEdit.Column { get { return Column; } set { Column = (PickerColumn)value; } }
		Color IBaseEdit.FontColor { set { Editor.TextColor = value; } }
		Color IBaseEdit.BackgroundColor { set { Editor.BackgroundColor = value; } }
		View IBaseEdit.Editor { get { return Editor; } }
		bool IBaseEdit.UseFormEditorsFont { get; set; }
		bool IBaseEdit.IsFocused {
			get { return Editor.IsFocused; }
			set {
				if(value)
					Editor.Focus();
				else
					Editor.Unfocus();
			}
		}
		object IBaseEdit.EditValue {
			get { return GetValue(EditValueProperty); }
			set { SetValue(EditValueProperty, value); }
		}
		/// <summary>
		/// Column must be set before the first access, because CreateEditor reads its items.
		/// </summary>
		public Picker Editor {
			get {
				if(editor == null)
					editor = CreateEditor();
				return editor;
			}
		}
		Picker CreateEditor() {
			Picker picker = new Picker { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
			// The item list is read once, when the picker is made; ShowValue and the selection
			// handler both index into it.
			items = Column.GetItems();
			foreach(object item in items)
				picker.Items.Add(Column.GetItemText(item));
			picker.Focused += (s, e) => RaiseIsFocusedChanged();
			picker.Unfocused += (s, e) => RaiseIsFocusedChanged();
			picker.SelectedIndexChanged += (s, e) => {
				// An index of -1 (no selection) leaves the edit value unchanged.
				if(picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count)
					SetValue(EditValueProperty, Column.GetItemValue(items[picker.SelectedIndex]));
			};
			// This shows a value set before the picker existed.
			ShowValue(picker, GetValue(EditValueProperty));
			return picker;
		}
		void ShowValue(Picker picker, object value) {
			int index = -1;
			for(int i = 0; i < items.Count && index < 0; i++)
				if(object.Equals(Column.GetItemValue(items[i]), value))
					index = i;
			// No match gives -1, which clears the picker's selection.
			picker.SelectedIndex = index;
		}
		static void OnEditValueChanged(BindableObject obj, object oldValue, object newValue) {
			PickerBaseEdit edit = (PickerBaseEdit)obj;
			// Without a picker there is nothing to update yet; CreateEditor shows the current
			// value once the picker is made.
			if(edit.editor != null)
				edit.ShowValue(edit.editor, newValue);
		}
		void RaiseIsFocusedChanged() {
			if(IsFocusedChanged != null)
				IsFocusedChanged(this, EventArgs.Empty);
		}
		void IBindableEditValue.CreateEditValueBinding(string bindingPath, object bindingContext) {
			BindingContext = bindingContext;
			// The path is resolved against the binding context set just above.
			SetBinding(EditValueProperty, new Binding(bindingPath, BindingMode.TwoWay));
		}
	}
}
