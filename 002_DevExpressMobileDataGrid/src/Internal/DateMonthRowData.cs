using System;
using DevExpress.Mobile.DataGrid.Localization;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups dates by month: each date becomes the first day of its month.
	/// </summary>
	public class DateMonthRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			if(!(value is DateTime))
				return value;
			DateTime date = (DateTime)value;
			return new DateTime(date.Year, date.Month, 1);
		}
		/// <summary>
		/// The group shows the month through GroupIntervalMonthDisplayFormat.
		/// </summary>
		public override object GetGroupValue(object transformedValue) {
			if(!(transformedValue is DateTime))
				return transformedValue;
			DateTime date = (DateTime)transformedValue;
			return string.Format(GridLocalizer.GetString(GridStringId.GroupIntervalMonthDisplayFormat), date);
		}
	}
}
