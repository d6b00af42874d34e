using System;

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
	}
}
