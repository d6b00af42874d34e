using System;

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
	}
}
