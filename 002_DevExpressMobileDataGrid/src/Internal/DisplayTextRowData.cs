/*
 * Row data whose values come out as display strings formatted with DisplayFormat through the
 * shared DisplayTextHelper; null values become empty strings.
 */
using DevExpress.Mobile.DataGrid.Internal;

namespace DevExpress.Mobile.DataGrid.Internal {
	public class DisplayTextRowData : TransformedRowData {
		public string DisplayFormat { get; set; }
		public DisplayTextRowData(string displayFormat) {
			DisplayFormat = displayFormat;
		}
		protected override object TransformValue(object value) {
			return DisplayTextHelper.Instance.GetDisplayText(DisplayFormat, value);
		}
	}
}
