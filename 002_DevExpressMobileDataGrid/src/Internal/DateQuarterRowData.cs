using System;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups dates by quarter: each date becomes the first day of its quarter.
	/// </summary>
	public class DateQuarterRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			if(!(value is DateTime))
				return value;
			DateTime date = (DateTime)value;
			return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
		}
		/// <summary>
		/// The group shows the quarter number ({0}) and year ({1}) through GroupIntervalQuarterDisplayFormat.
		/// </summary>
		public override object GetGroupValue(object transformedValue) {
			if(!(transformedValue is DateTime))
				return transformedValue;
			DateTime date = (DateTime)transformedValue;
			return string.Format(GridLocalizer.GetString(GridStringId.GroupIntervalQuarterDisplayFormat), (date.Month - 1) / 3 + 1, date.Year);
		}
	}
}
