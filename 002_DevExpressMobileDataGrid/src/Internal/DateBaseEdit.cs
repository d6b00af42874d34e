/*
 * Wraps a DatePicker, built lazily, as a grid cell editor whose value lives in a two-way bindable
 * EditValue. The picker is made on first access to Editor and reads the Column's DisplayFormat at
 * that moment, so Column has to be set before then. A picked date is written to EditValue. A new
 * EditValue that is a DateTime is shown in the picker once the picker exists.
 * CreateEditValueBinding sets the binding context and binds EditValue two-way to the given path.
 */
using System;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Editor of a date column: a DatePicker showing the value in the column's DisplayFormat; a
	/// value that is no date leaves the picker at today.
	/// </summary>
	public class DateBaseEdit : BindableObject, IBaseEdit, IBindableEditValue {
		/// <summary>
		/// Two-way by default, so a picked date flows back to the bound source.
		/// </summary>
		public static readonly BindableProperty EditValueProperty = BindableProperty.Create("EditValue", typeof(object), typeof(DateBaseEdit), null, BindingMode.TwoWay, propertyChanged: OnEditValueChanged);
		DatePicker editor;
		public event EventHandler IsFocusedChanged;
		public GridColumn Column { get; set; }
		/// <summary>
		/// Setting a color or the focus builds the picker if it does not exist yet.
		/// </summary>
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
		public DatePicker Editor {
			get {
				if(editor == null)
					editor = CreateEditor();
				return editor;
			}
		}
		DatePicker CreateEditor() {
			DatePicker picker = new DatePicker { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
			if(Column != null && !string.IsNullOrEmpty(Column.DisplayFormat))
				picker.Format = Column.DisplayFormat;
			picker.Focused += (s, e) => RaiseIsFocusedChanged();
			picker.Unfocused += (s, e) => RaiseIsFocusedChanged();
			// The current value is shown before DateSelected is hooked, so this first display does
			// not write back to EditValue.
			ShowValue(picker, GetValue(EditValueProperty));
			picker.DateSelected += (s, e) => SetValue(EditValueProperty, e.NewDate);
			return picker;
		}
		static void ShowValue(DatePicker picker, object value) {
			if(value is DateTime)
				picker.Date = (DateTime)value;
		}
		static void OnEditValueChanged(BindableObject obj, object oldValue, object newValue) {
			DateBaseEdit edit = (DateBaseEdit)obj;
			// Before the picker exists nothing is shown; CreateEditor reads the value when it
			// builds the picker.
			if(edit.editor != null)
				ShowValue(edit.editor, newValue);
		}
		void RaiseIsFocusedChanged() {
			if(IsFocusedChanged != null)
				IsFocusedChanged(this, EventArgs.Empty);
		}
		void IBindableEditValue.CreateEditValueBinding(string bindingPath, object bindingContext) {
			// The context is set before the binding, so the path resolves against the given
			// object.
			BindingContext = bindingContext;
			SetBinding(EditValueProperty, new Binding(bindingPath, BindingMode.TwoWay));
		}
	}
}
