/*
 * Text-based grid editor whose text is bound two-way to a field value, using itself as the value
 * converter. Values are shown as culture-formatted text, and edited text is parsed back into the
 * column's type, with a property accessor's type taking priority over the unbound column type.
 */
using System;
using System.Globalization;
using DevExpress.Data;
using Xamarin.Forms;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class NumberBaseEdit : TextBaseEdit, IValueConverter {
		protected override TextEditor CreateEditor() {
			TextEditor editor = CreateTextEditor();
			SetEditorLayoutOptions(editor);
			return editor;
		}
		protected override object ConvertValue(string editorText) {
			try {
				// Without a property accessor, the target type follows the column's unbound type;
				// Bound, String, Object and any unlisted kind keep the raw text.
				if(Column.PropertyAccessor == null) {
					switch(Column.UnboundType) {
						case UnboundColumnType.Bound:
						case UnboundColumnType.String:
						case UnboundColumnType.Object:
							return editorText;
						case UnboundColumnType.Integer:
							return Convert.ChangeType(editorText, typeof(int));
						case UnboundColumnType.Decimal:
							return Convert.ChangeType(editorText, typeof(decimal));
						case UnboundColumnType.DateTime:
							return Convert.ChangeType(editorText, typeof(DateTime));
						case UnboundColumnType.Boolean:
							return Convert.ChangeType(editorText, typeof(bool));
					}
					return editorText;
				} else {
					return Convert.ChangeType(editorText, Column.PropertyAccessor.PropertyType);
				}
			}
			catch {
				return null;
			}
		}
		protected override void CreateEditValueBinding(string bindingPath, object bindingContext) {
			// Passing this as the converter routes display through Convert and each text edit
			// through ConvertBack.
			Editor.SetBinding(Xamarin.Forms.Editor.TextProperty, new Binding(bindingPath, BindingMode.TwoWay, this));
			Editor.BindingContext = bindingContext;
		}
		#region IValueConverter
		object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			return string.Format(culture, "{0}", value);
		}
		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// Empty text returns the integer 0 without parsing; any other text goes through
			// ConvertValue.
			if(((string)value).Length == 0) {
				return 0;
			}
			return ConvertValue((string)value);
		}
		#endregion
	}
}
