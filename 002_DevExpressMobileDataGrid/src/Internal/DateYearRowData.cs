using System;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// Groups dates by year: each date becomes the first of January of its year.
	/// </summary>
	public class DateYearRowData : TransformedRowData {
		protected override object TransformValue(object value) {
			if(!(value is DateTime))
				return value;
			return new DateTime(((DateTime)value).Year, 1, 1);
		}
	}
}
